namespace SelraNia.Common.Types
{
    /// <summary>
    /// Kind of item as the web pages see it: an action mail (task), a meeting document or a
    /// quick document.
    /// </summary>
    [System.Serializable]
    public enum ItemType
    {
        ActionMail = 0,
        ActionDoc = 1,
        QuickDoc = 2,
        Task = 3
    }
}
