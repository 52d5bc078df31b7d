namespace SelraNia.Common.Types
{
    /// <summary>
    /// The user interface a user works with; NONE is 0 and the default.
    /// </summary>
    [System.Serializable]
    public enum UserInterfaceEnum
    {
        NONE = 0,
        OUTLOOK = 1,
        WEB = 2
    }
}
