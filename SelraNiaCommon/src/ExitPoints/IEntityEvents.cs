/*
 * Exit points called before changes to types, searches, reports and items. Each receives the
 * context, the event kind and the entity data by ref, so a module can substitute the data set;
 * items take ItemEvent while the other three take EntityEvent.
 */
using SelraNia.Common.ClientDataSets;
using System.Data;

namespace SelraNia.Common.ExitPoints
{
    public interface IEntityEvents
    {
        IExitPointResult<DataSet> BeforeTypeEvent(ExitPointContext context, EntityEvent entityEvent, ref CTemplateDataset entityData);

        IExitPointResult<DataSet> BeforeSearchEvent(ExitPointContext context, EntityEvent entityEvent, ref CSearchDataSet entityData);

        IExitPointResult<DataSet> BeforeReportEvent(ExitPointContext context, EntityEvent entityEvent, ref ReportDataSet entityData);

        IExitPointResult<DataSet> BeforeItemEvent(ExitPointContext context, ItemEvent itemEvent, ref CDocDataSet itemData);
    }
}
