namespace SelraNia.Common.Types
{
    /// <summary>
    /// Which templates a query returns: active ones, disabled ones or both.
    /// </summary>
    [System.Serializable]
    public enum TemplateState
    {
        All = 0,
        Active = 1,
        Disabled = 2
    }
}
