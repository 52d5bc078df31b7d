namespace SelraNia.Client.Common.Interfaces.Managers
{
    /// <summary>
    /// The reports manager: opening the report list and the entity events, as IEntityManager.
    /// </summary>
    public interface IReportManager : IEntityManager
    {
    }

}
