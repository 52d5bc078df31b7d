/*
 * Builds a status report as a new document. It copies the current document's content and item data
 * into a fresh document, re-renders each reported item's edit area with data fetched from the
 * server, and finally removes the add-in from the copy. BeginGenerateStatusReport runs this on a
 * named thread with the caller's cultures, and the source document's progress dialog is closed on
 * both the success and failure paths.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SelraNia.Client.API;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources.Messages;
using SelraNia.Document.Common.Interfaces.Host;


namespace SelraNia.Document.Logic.Helpers
{
    /// <summary>
    /// Contains helper methods for generating status reports.
    /// </summary>
    public static class StatusReportHelper
    {
        /// <summary>
        /// Returns the started thread so the caller can track or join it; the document is passed in
        /// as the thread's start state.
        /// </summary>
        public static Thread BeginGenerateStatusReport(DocumentLogic document)
        {
            var result = new Thread(GenerateStatusReport) { Name = "STATUS_REPORT", CurrentUICulture = Thread.CurrentThread.CurrentUICulture, CurrentCulture = Thread.CurrentThread.CurrentCulture };
            result.Start(document);
            return result;
        }

        public static void GenerateStatusReport(object state)
        {
            // The state must be a DocumentLogic, or the cast throws before the try block is
            // reached.
            GenerateStatusReport((DocumentLogic)state);
        }

        public static void GenerateStatusReport(DocumentLogic docLogic)
        {
            // Set right after the dialog closes, so the catch does not close it a second time when
            // a later step fails.
            bool shouldCloseProgressAfterError = false;
            try
            {
                IDocumentExtender statusReport = Globals.HostApplication.CreateDocumentExtender();
                
                // To make sure everything (document header, edit areas etc.) are updated
                docLogic.UpdateItemStatuses();
                
                // Item statuses are updated first, so the cloned content carries the current
                // header and edit areas.
                docLogic.DocExtender.CloneContent(statusReport, new Dictionary<string, string>());

                DocumentLogic statusReportLogic = new DocumentLogic(statusReport);
                statusReportLogic.IsStatusReport = true;
                statusReportLogic.SetUserID(docLogic.UserID);

                // Even though we might not finalize the document, we need to stop listening to events to not open progress dialog
                Globals.AddinLogic.AddDocumentToList(statusReportLogic);
                statusReportLogic.EnsureDocDataInstance();

                // The item data is copied and then serialized into the report before it is
                // initialized without updates.
                docLogic.DocExtender.DocVariableFacade.CopyDataTo(statusReportLogic.DocExtender.DocVariableFacade);

                statusReportLogic.DocExtender.DocVariableFacade.SerializeDocData();
                
                // Create the report document, no need to update anything
                statusReportLogic.Initialize(false);
                
                // Renders the items while the progress dialog is still open; the dialog closes
                // only once they are done.
                GenerateItemsStatusReports(statusReportLogic);

                docLogic.CloseStatusReportDialog();
                shouldCloseProgressAfterError = true;

                statusReportLogic.DocExtender.ActivateDocumentWindow();

                statusReportLogic.RemoveSelraNia();
            }
            catch (Exception ex)
            {
                // Close the progress dialog!
                if (!shouldCloseProgressAfterError)
                {
                    docLogic.CloseStatusReportDialog();
                }
                
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Errors.DocumentProgressReportFailed);
            }
        }

        private static void GenerateItemsStatusReports(DocumentLogic document)
        {
            // Get the items for report
            List<string> itemGuidList = GetItemsForReport(document);

            // Fetches the current server version of each reported item by reference for the source
            // user; no DocID list is passed.
            CDocDataSet[] items = ((IClientAPI)ABClientAPI.IpcProxy).EntityAPI.GetClientDocsEx(document.UserID, itemGuidList.ToArray(), null);

            foreach (CDocDataSet item in items)
            {
                GenerateSingleItemStatusReport(document, item);
            }
        }

        private static void GenerateSingleItemStatusReport(DocumentLogic document, CDocDataSet item)
        {
            EditAreaLogic editAreaLogic;

            // The header is matched by reference and reuses the existing header logic; every other
            // item gets a new EditAreaLogic around the edit area found by its reference.
            if (item.PrimaryDoc.Reference == document.HeaderEditArea.DocItem.ItemGuid)
            {
                editAreaLogic = document.HeaderEditArea;
            }
            else
            {
                IEditArea editArea = document.DocExtender.GetEditAreaByGuid(item.PrimaryDoc.Reference);
                editAreaLogic = new EditAreaLogic(document, editArea);
            }

            // We might not have edit area for this... its ok!
            if (editAreaLogic.EditArea == null)
            {
                // Items that have no edit area in the report are skipped without an error.
                return;
            }

            editAreaLogic.Datasource = item;
            editAreaLogic.Render(false, true, false, -1, true);
        }

        public static List<string> GetItemsForReport(DocumentLogic document)
        {
            List<string> itemGuidList = new List<string>();

            foreach (var item in document.DocData.DocumentItems)
            {
                // Skip the removed items
                if ((item.ItemType == DocTypeEnum.Meeting) ||
                    (item.Status != DocumentItemStatus.Deleted))
                {
                    itemGuidList.Add(item.ItemGuid);
                }
            }

            return itemGuidList;
        }
    }
}
