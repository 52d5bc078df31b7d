/*
 * Maps a Word selection onto the document's edit areas. It finds the edit area bookmark that
 * encloses the selection, widens a selection to whole bookmarks, and measures how position ranges
 * overlap. It also renders the selection as HTML and deletes it.
 */
using System;
using SelraNia.Common.Logging;

namespace SelraNia.Document.Office.Word.V2007.Helpers
{
    using Word = Microsoft.Office.Interop.Word;

    public static class SelectionHelper
    {
        #region Public methods

        /// <summary>
        /// Returns null when no bookmark is found or when the selection reaches outside the
        /// bookmark; a new EditArea is built on each call.
        /// </summary>
        public static EditArea GetSelectedEditArea(DocumentExtender document, Word.Selection selection)
        {
            Word.Bookmark editareabookmark = BookmarkHelper.GetSelraNiaBookmarkFromSelection(selection, document.LastSelectedPosition);

            if (editareabookmark == null)
            {
                return null;
            }

            if (editareabookmark.Start > selection.Start || editareabookmark.End < selection.End)
            {
                return null;
            }

            return new EditArea(document, editareabookmark);
        }

        public static void ExpandSelection(Word.Selection selection)
        {
            if (selection.Bookmarks.Count == 0)
            {
                return;
            }

            // The bounds grow as bookmarks are visited, so each later bookmark is tested against
            // the already widened range. A selection of 15..25 with a bookmark at 10..20 becomes
            // 10..25.
            int start = selection.Start;
            int end = selection.End;

            // Grows the selection to cover every SelraNia bookmark it touches; ranges that merely
            // share an end point count as overlapping.
            foreach (Word.Bookmark bm in selection.Bookmarks)
            {
                if (BookmarkHelper.IsSelraNiaBookmark(bm))
                {
                    if (RangesOverlap(start, end, bm.Start, bm.End))
                    {
                        start = Math.Min(start, bm.Start);
                        end = Math.Max(end, bm.End);
                    }
                }
            }

            selection.SetRange(start, end);
        }

        /// <summary>
        /// Touching ranges count as overlapping: 0..10 and 10..20 give an overlap of 10..10, not
        /// -1.
        /// </summary>
        public static bool RangesOverlap(int range1Start, int range1End, int range2Start, int range2End)
        {
            int overlapStart;
            int overlapEnd;
            GetRangeOverlap(range1Start, range1End, range2Start, range2End, out overlapStart, out overlapEnd);
            return overlapStart != -1;
        }

        public static void GetRangeOverlap(int range1Start, int range1End, int range2Start, int range2End, out int overlapStart, out int overlapEnd)
        {
            // -1 in both outputs means the ranges do not meet.
            overlapStart = -1;
            overlapEnd = -1;

            if (range1End < range2Start)
            {
                return;
            }

            if (range1Start > range2End)
            {
                return;
            }

            // The second range lies strictly inside the first: 0..30 and 10..20 give 10..20.
            if (range1End > range2End && range1Start < range2Start)
            {
                overlapStart = range2Start;
                overlapEnd = range2End;
                return;
            }

            // The first range lies strictly inside the second, so the overlap is the first range.
            if (range2End > range1End && range2Start < range1Start)
            {
                overlapStart = range1Start;
                overlapEnd = range1End;
                return;
            }

            // Any other overlap, e.g. 0..10 and 5..20 gives 5..10.
            if (range1End >= range2Start)
            {
                overlapStart = Math.Max(range1Start, range2Start);
                overlapEnd = Math.Min(range1End, range2End);
                return;
            }

            if (range2End >= range1Start)
            {
                overlapStart = range1Start;
                overlapEnd = range2End;
                return;
            }
        }

        public static string GetSelectedTextAsHTML(Word.Selection selection)
        {
            try
            {
                // The IgnoreSelectionChange flag is set only around the shrink, and the finally
                // block clears it even if shrinking throws.
                ApplicationControlFlags.IgnoreSelectionChange = true;
                try
                {
                    // A discontiguous selection is reduced to a single part before its range is
                    // read.
                    selection.ShrinkDiscontiguousSelection();
                }
                finally
                {
                    ApplicationControlFlags.IgnoreSelectionChange = false;
                }

                // An empty selection returns an empty string without asking for HTML.
                if (string.IsNullOrEmpty(selection.Range.Text))
                {
                    return string.Empty;
                }

                return DocumentOperationsHelper.GetRangeContentAsHtml(selection.Range);
            }
            catch (Exception exc)
            {
                // Any error, including one in the HTML conversion, is logged and turned into an
                // empty string.
                Log.ClientLog.Error("Couldn't get selected HTML", exc);
                return string.Empty;
            }
        }

        public static void DeleteSelection(Word.Selection selection)
        {
            // Both optional arguments are passed as Globals.Missing by reference, since the
            // interop signature takes ref object.
            selection.Delete(ref Globals.Missing, ref Globals.Missing);
        }

        #endregion Public methods
    }
}
