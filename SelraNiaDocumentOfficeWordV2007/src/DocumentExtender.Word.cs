using System;
using Wd = Microsoft.Office.Interop.Word;
using SelraNia.Common.Logging;
using SelraNia.Document.Office.Word.V2007.Helpers;
using SelraNia.Document.Office.Word.V2007.Variables;

namespace SelraNia.Document.Office.Word.V2007
{
    public partial class DocumentExtender
    {
        #region Application Events

        /// <summary>
        /// Hooks the Word application events this document answers to; every handler checks that
        /// the event concerns this document before acting.
        /// </summary>
        private void RegisterApplicationEvents()
        {
            Wd.ApplicationEvents4_Event events = Globals.WordApplication;
            events.DocumentBeforeSave += WordApplication_DocumentBeforeSave;
            events.DocumentBeforeClose += WordApplication_DocumentBeforeClose;
            events.WindowSelectionChange += WordApplication_WindowSelectionChange;
            events.WindowBeforeDoubleClick += WordApplication_WindowBeforeDoubleClick;
        }

        private void UnregisterApplicationEvents()
        {
            Wd.ApplicationEvents4_Event events = Globals.WordApplication;
            events.DocumentBeforeSave -= WordApplication_DocumentBeforeSave;
            events.DocumentBeforeClose -= WordApplication_DocumentBeforeClose;
            events.WindowSelectionChange -= WordApplication_WindowSelectionChange;
            events.WindowBeforeDoubleClick -= WordApplication_WindowBeforeDoubleClick;
        }

        #endregion

        /// <summary>
        /// Gets the value of one document variable, or an empty string when it does not exist.
        /// </summary>
        public string GetVariableContent(string variableName)
        {
            return (new VariableReaderWriter(WordDocument)).ReadVariable(variableName);
        }

        /// <summary>
        /// Word joins two tables when nothing separates them, so the table of an edit area can hold
        /// rows of the areas above or below it. The table is split at the area's first row and
        /// after its last row, so the area owns its table alone again.
        /// </summary>
        public void SeperateCanonizedEditArea(string itemGuid)
        {
            Wd.Bookmark bookmark = BookmarkHelper.FindBookmarkByGuid(WordDocument, itemGuid);
            if (bookmark == null || bookmark.Range.Tables.Count == 0)
                return;

            ApplicationControlFlags.IgnoreSelectionChange = true;
            try
            {
                if (bookmark.Range.Tables[1].Range.Start < bookmark.Start)
                {
                    DocumentOperationsHelper.PositionOperations.SetCursorPosition(bookmark.Start);
                    Globals.WordApplication.Selection.SplitTable();
                }

                Wd.Table table = bookmark.Range.Tables[bookmark.Range.Tables.Count];
                if (table.Range.End > bookmark.End)
                {
                    DocumentOperationsHelper.PositionOperations.SetCursorPosition(bookmark.End);
                    Globals.WordApplication.Selection.SplitTable();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Warn("Couldn't separate the edit area " + itemGuid + " from its neighbours' table.", ex);
            }
            finally
            {
                ApplicationControlFlags.IgnoreSelectionChange = false;
            }
        }
    }
}
