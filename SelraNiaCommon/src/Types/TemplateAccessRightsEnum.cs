namespace SelraNia.Common.Types
{
    /// <summary>
    /// Rights a principal has on a template. Among real rights the lower value is the stronger
    /// one; NONE means no right was granted.
    /// </summary>
    /// <remarks><para>Do not change the values as they are stored in the db</para></remarks>
    [System.Serializable]
    public enum TemplateAccessRightsEnum
    {
        NONE = 0,
        ADMINISTRATOR = 1,
        CanEditEntry = 2,
        CanRunEntry = 3,
        NoPermission = 4,
        None = 5
    }
}
