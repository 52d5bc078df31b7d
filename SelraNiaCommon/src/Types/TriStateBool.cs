namespace SelraNia.Common.Types
{
    /// <summary>
    /// A boolean that may also be unset (Null) or not applicable (NA).
    /// </summary>
    [System.Serializable]
    public enum TriStateBool
    {
        False = 0,
        True = 1,
        Null = 2,
        NA = 3
    }
}
