namespace SelraNia.Common.Types
{
    /// <summary>
    /// Principal IDs with a fixed meaning. Document-wide custom field values are stored under
    /// NO_BODY instead of a particular user.
    /// </summary>
    public enum PrincipalIdEnum
    {
        NO_BODY = 0
    }
}
