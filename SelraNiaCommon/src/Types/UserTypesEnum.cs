namespace SelraNia.Common.Types
{
    /// <summary>
    /// User types; NONE is 0 and the default.
    /// </summary>
    [System.Serializable]
    public enum UserTypesEnum
    {
        NONE = 0,
        REGULAR = 1,
        NOTIFYONLY = 2,
        INTERNAL = 3
    }
}
