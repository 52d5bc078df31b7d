/*
 * Brings stored item datasets up to the current shape in place. UpgradeData passes each non-null
 * Datasource of a DocumentData to UpgradeCDoc, which first adds any missing columns and then
 * replaces a null DueDate on the primary doc. Failures inside each upgrade step are logged and
 * swallowed. A caller therefore sees an exception only for a null dataset, or when reading the
 * primary doc's DocID fails outside a try block.
 */
using SelraNia.Common.Logging;

namespace SelraNia.Common.Meeting
{
    public static class DocumentUpgradeHelper
    {
        public static void UpgradeData(DocumentData metaData)
        {
            foreach (DocumentItem item in metaData.DocumentItems )
            {
                if (item.Datasource != null)
                    UpgradeCDoc(item.Datasource);
            }
        }

        public static void UpgradeCDoc(ClientDataSets.CDocDataSet data)
        {
            if (data == null)
            {
                throw new System.ArgumentNullException("data");
            }
            // Columns are added before DueDate is touched. Each step catches its own exceptions,
            // so one failing step does not skip the other.
            EnsureNewColumns(data);
            FixNullDateValue(data);
        }

        private static void EnsureNewColumns(ClientDataSets.CDocDataSet data)
        {
            Log log = Log.GetLog();
            // Both messages are built before the try blocks, so a failure reading PrimaryDoc.DocID
            // here reaches the caller instead of being logged.
            string errorMsg = string.Format("Failed to upgrade item {0}.", data.PrimaryDoc.DocID);
            string errorMsgAddition = string.Format("Item id: {0}.", data.PrimaryDoc.DocID);
            //DeletedOn
            try
            {
                if (data.Docs.Columns["DeletedOn"] == null)
                {
                    log.Info("Dataset Upgrade - Adding 'DeletedOn' column to Docs table. " + errorMsgAddition);
                    data.Docs.Columns.Add("DeletedOn", typeof(System.DateTime));
                    // AcceptChanges runs on the whole dataset, so any pending row changes in it
                    // are committed together with the new column.
                    data.AcceptChanges();
                }
            }
            catch (System.Exception ex)
            {
                // The failure is only logged, and the DisplayText step still runs.
                log.Error(errorMsg, ex);
            }
            //DisplayText
            try
            {
                if (data.Attachments.Columns["DisplayText"] == null)
                {
                    log.Info("Dataset Upgrade - Adding 'DisplayText' column to Attachments table. " + errorMsgAddition);
                    data.Attachments.Columns.Add("DisplayText", typeof(System.String));
                    data.AcceptChanges();
                }
            }
            catch (System.Exception ex)
            {
                log.Error(errorMsg, ex);
            }
        }

        private static void FixNullDateValue(ClientDataSets.CDocDataSet data)
        {
            Log log = Log.GetLog();
            try
            {
                if (data.PrimaryDoc.IsDueDateNull())
                {
                    string errorMsgAddition = string.Format("Item id: {0}.", data.PrimaryDoc.DocID);
                    log.Info("Dataset Upgrade - Set null DueDate to NULL_DATE. " + errorMsgAddition);
                    // The sentinel is assigned without AcceptChanges, so the row is left with a
                    // pending change afterwards.
                    data.PrimaryDoc.DueDate = SelraNia.Common.Entities.Entity.NULL_DATE;
                }
            }
            catch (System.Exception ex)
            {
                log.Error(string.Format("Failed to upgrade item {0}.", data.PrimaryDoc.DocID), ex);
            }
        }
    }
}
