using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Logic.Helpers
{
    /// <summary>
    /// Deleted items are removed before updates are applied so that reloaded items are not matched
    /// against entries that are already gone.
    /// </summary>
    public class DocumentRefreshHelper
    {
        /// <summary>
        /// Refreshes the document. If the document changes include 
        /// deletion of items these will be removed from the metadata list.
        /// </summary>
        /// <param name="docLogic">
        /// The document logic.
        /// </param>
        /// <param name="updates">
        /// The updates.
        /// </param>
        /// <param name="refreshDocumentSurface">True if the content should be refreshses, false to only update the metadata</param>        
        public void RefreshDocument(DocumentLogic docLogic, List<CDocDataSet> updates, bool refreshDocumentSurface)
        {
            this.RemoveDeletedItemsFromMetaData(docLogic);
            this.ReloadItems(docLogic, updates, refreshDocumentSurface);        
        }

        /// <summary>
        /// Refreshes the document body by reloading all changed items.
        /// </summary>
        /// <param name="docLogic">
        /// The document logic.
        /// </param>
        /// <param name="updates">
        /// The updates.
        /// </param>
        /// <param name="refreshDocumentSurface">True if the content should be refreshses, false to only update the metadata</param>
        private void ReloadItems(DocumentLogic docLogic, List<CDocDataSet> updates, bool refreshDocumentSurface)
        {
            ExceptionHelper.ThrowIfArgumentNull(docLogic, "docLogic");
            ExceptionHelper.ThrowIfArgumentNull(updates, "updates");

            bool templateChanged = false;

            foreach (CDocDataSet docDataSet in updates)
            {
                DocumentItem newItem = new DocumentItem(docDataSet);
                // Items are matched by GUID; a null edit area means the item is not on the
                // document surface, so only its metadata is updated.
                IEditArea editArea = docLogic.DocExtender.GetEditAreaByGuid(newItem.ItemGuid);

                bool invalidTemplate;
                EditAreaLogic editAreaLogic;
                if (newItem.ItemType == DocTypeEnum.Meeting)
                {
                    editAreaLogic = docLogic.HeaderEditArea;
                    // The header keeps its current format after validation instead of taking one
                    // from the update.
                    newItem.FormatPath =
                        EditAreaTemplateHelper.GetValidatedTemplate(editAreaLogic.DocItem.FormatPath, true, out invalidTemplate).Path;
                }
                else
                {
                    editAreaLogic = new EditAreaLogic(docLogic, editArea);
                    newItem.FormatPath =
                        EditAreaTemplateHelper.GetValidatedTemplate(editAreaLogic.DocItem.FormatPath, false, out invalidTemplate).Path;
                }

                // templateChanged becomes true on the first valid template and is never read after
                // that.
                if (!templateChanged && !invalidTemplate)
                {
                    templateChanged = true;
                }

                // AcceptChanges marks the server data as unmodified, so the refresh does not count
                // as a local edit that would be saved back.
                newItem.Datasource.AcceptChanges();
                newItem.Status = DocumentItemStatus.Unchanged;
                
                editAreaLogic.DocItem = newItem;
                
                if (editArea != null && refreshDocumentSurface)
                {
                    editAreaLogic.Render(false, false, true, -1, false);
                }
            }
        }

        /// <summary>
        /// Removes all items which status is set to Deleted.
        /// </summary>
        /// <param name="document">The document logic instance.</param>
        private void RemoveDeletedItemsFromMetaData(DocumentLogic document)
        {
            ExceptionHelper.ThrowIfArgumentNull(document, "document");

            // Iterating backwards keeps the indexes still to be checked valid after RemoveAt.
            // Header items are never removed.
            for (int i = document.DocData.DocumentItems.Count - 1; i >= 0; i--)
            {
                DocumentItem item = document.DocData.DocumentItems[i];

                if (item.ItemType == DocTypeEnum.Meeting)
                {
                    continue;
                }

                if (item.Status == DocumentItemStatus.Deleted)
                {
                    document.DocData.DocumentItems.RemoveAt(i);
                }
            }
        }
    }
}
