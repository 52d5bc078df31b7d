using Microsoft.Office.Interop.Word;
using SelraNia.Document.Common;

namespace SelraNia.Document.Office.Word.V2007.Helpers
{
    internal static partial class DocumentOperationsHelper
    {
        /// <summary>
        /// Puts an area where the selection is: selected content is deleted first, so the new area
        /// takes its place (an edit area being re-rendered is selected before it is replaced).
        /// </summary>
        private static void InsertAreaToSelection(DocumentExtender docExtender, string path, string areaGuid, AreaType areaType)
        {
            Selection selection = Globals.WordApplication.Selection;
            int position = selection.Start;
            if (selection.End > position)
            {
                selection.Delete(ref Globals.Missing, ref Globals.Missing);
            }

            InsertContent(docExtender, position, null, path, areaType, areaGuid);
        }

        /// <summary>
        /// A position inside another edit area is moved to that area's end, so a new area is never
        /// inserted into an existing one.
        /// </summary>
        private static int MakeRoomForEditArea(DocumentExtender document, int position, Range positionRange)
        {
            foreach (Bookmark bookmark in BookmarkHelper.GetAllSelraNiaBookmarks(document.WordDocument))
            {
                if (bookmark.Start < position && position < bookmark.End)
                {
                    position = bookmark.End;
                }
            }

            return position;
        }
    }
}
