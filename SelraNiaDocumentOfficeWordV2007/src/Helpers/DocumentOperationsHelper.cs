using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Logging;
using SelraNia.Document.Common;
using SelraNia.Document.Office.Word.V2007.Properties;
using SelraNia.Client.Resources;
using Microsoft.Office.Interop.Word;
using System.Diagnostics;
using System.Globalization;

namespace SelraNia.Document.Office.Word.V2007.Helpers
{
    /// <summary>
    /// Provides helper operations related to Word documents.
    /// </summary>
    internal static partial class DocumentOperationsHelper
    {
        public const string NONE_FORMAT_FILENAME = "None.png";
        public const int NONE_FORMAT_IMAGE_WIDTH = 19;
        public const int NONE_FORMAT_IMAGE_HEIGHT = 14;

        public const string NIP_FILENAME = "NewItem.png";
        public const int NIP_IMAGE_WIDTH = 19;
        public const int NIP_IMAGE_HEIGHT = 14;

        private const float MIN_LINE_SPACING = .7f;
        private const float MAX_LINE_SPACING = 1584f;
        private const int UNSPECIFIED_LINE_SPACING = 9999999;

        public static Range InsertWml(DocumentExtender document, int index, string wml)
        {
            using (Globals.WordExtender.SuspendedLayout())
            {
                Range range = GetRangeForInsert(document, index);
                range.InsertXML(wml, ref Globals.Missing);
                return range;
            }
        }

        /// <summary>
        /// Creates an inline shape based on a range and an image file path.
        /// </summary>
        /// <param name="range">The range where the image should be inserted,</param>
        /// <param name="path">The path of an image file.</param>
        /// <param name="width">Desired width of the inserted image.</param>
        /// <param name="height">Desired height of the inserted image.</param>
        public static InlineShape InsertImageToRange(Range range, string path, int width, int height)
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(path, "path");

            object anchor = range;
            object linkImgage = Type.Missing;

            var result = range.InlineShapes.AddPicture(path, ref linkImgage, ref linkImgage, ref anchor);
            if (width > 0)
            {
                result.Width = Convert.ToSingle(width);
            }
            if (height > 0)
            {
                result.Height = Convert.ToSingle(height);
            }
            return result;
        }

        /// <summary>
        /// Creates an inline shape based on a range and an image file path. If the image file does not exist, it is created using the specified <paramref name="imageResource"/> bitmap.
        /// </summary>
        /// <param name="range">The range where the image should be inserted.</param>
        /// <param name="path">The path where the image file should be created.</param>
        /// <param name="imageResource">The bitmap that should be used to create the image file.</param>
        /// <param name="width">Desired width of the inserted image.</param>
        /// <param name="height">Desired height of the inserted image.</param>
        public static InlineShape InsertImageToRange(Range range, string path, System.Drawing.Bitmap imageResource, int width, int height)
        {
            if (!File.Exists(path) && imageResource != null)
            {
                try
                {
                    imageResource.Save(path);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error while trying to write image to '{0}'.", path), ex);
                }
            }

            return InsertImageToRange(range, path, width, height);
        }

        /// <summary>
        /// Creates an inline shape based on a range and the name of image file to be used. The method first checks the application data folder for the image file and if it's not found, it checks the installation folder. The image file is created using the specified <paramref name="imageResource"/> bitmap if it's not found.
        /// </summary>
        /// <param name="range">The range where the image should be inserted.</param>
        /// <param name="imageFilename">The file name of the image.</param>
        /// <param name="imageResource">The bitmap that should be used to create the image file.</param>
        /// <param name="width">Desired width of the inserted image.</param>
        /// <param name="height">Desired height of the inserted image.</param>
        public static InlineShape InsertImageFromTemplateFolderToRange(Range range, string imageFilename, System.Drawing.Bitmap imageResource, int width, int height)
        {
            string templatesPath = GetImageFromTemplatePath(imageFilename);

            return InsertImageToRange(range, templatesPath, imageResource, width, height);
        }

        private static string GetImageFromTemplatePath(string imageFileName)
        {
            // try to use the file that in located in the app data folder, as it might be updated
            string templatesPath = Path.Combine(Path.Combine(AddinHelper.GetSelraNiaAppDataFolder(), "Templates"), imageFileName);
            if (!File.Exists(templatesPath))
            {
                templatesPath = Path.Combine(Path.Combine(ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir, "Templates"), imageFileName);
            }

            return templatesPath;
        }

        /// <summary>
        /// Creates an inline shape based on a range and an area type. Areas with fixed types such as NIP and None Format can be inserted using this method.
        /// </summary>
        /// <param name="range">The range where the image should be inserted.</param>
        /// <param name="areaType">Area types that have fixed images (NIP and None Format).</param>
        public static InlineShape InsertImageToRange(Range range, AreaType areaType)
        {
            if (areaType == AreaType.NewItemPlaceholder)
            {
                return InsertNIPToRange(range);
            }
            else if (areaType == AreaType.NoneFormatItem)
            {
                return InsertNoneFormatToRange(range);
            }
            throw new InvalidOperationException(string.Format("AreaType '{0}' is invalid for this method.", areaType));
        }

        public static InlineShape InsertNoneFormatToRange(Range range)
        {
            return InsertImageFromTemplateFolderToRange(range, NONE_FORMAT_FILENAME, Resources.noneImage, NONE_FORMAT_IMAGE_WIDTH, NONE_FORMAT_IMAGE_HEIGHT);
        }

        public static InlineShape InsertNIPToRange(Range range)
        {
            string nipPath = Path.Combine(Path.GetTempPath(), NIP_FILENAME);

            return InsertImageToRange(range, nipPath, Resources.NewItem, NIP_IMAGE_WIDTH, NIP_IMAGE_HEIGHT);
        }

        /// <summary>
        /// Inserts a file into a given index position. Since no area type is provided, the file is inserted in its own initial state (not surrounded as one area).
        /// </summary>
        /// <param name="document">An extender of the host document.</param>
        /// <param name="index">The desired index position to start inserting.</param>
        /// <param name="endIndex">The desired index position to end the insertion. endIndex ismade optional in order to support inserting a file while using old ABGetNewItemPosition code.
        /// This should be improved.
        /// </param>
        /// <param name="path">Path to the file.</param>
        public static void InsertFile(DocumentExtender document, int index, int? endIndex, string path, string guid)
        {
            InsertContent(document, index, endIndex, path, AreaType.RegularItem, guid);
        }

        /// <summary>
        /// Inserts a special 'area' (in DoX meaning, as defined in <see cref="AreaType"/>). NOTE: endIndex is made optional in order to support inserting a special area while using old ABGetNewItemPosition code. This should be improved. 
        /// </summary>
        /// <param name="docExtender">An extender of the current document</param>
        /// <param name="index">The desired start position of the insertion.</param>
        /// <param name="endIndex">The desired end position of the insertion.</param>
        /// <param name="type">The type of the area to be added.</param>
        public static void InsertArea(DocumentExtender docExtender, int index, int? endIndex, AreaType type, string guid)
        {
            InsertContent(docExtender, index, endIndex, null, type, guid);
        }

        private static void InsertContent(DocumentExtender docExtender, int index, int? endIndex, string path, AreaType areaType, string guid)
        {
            AreaTypeUtil.ThrowIfNotSpecific(areaType);

            bool hasPath = !string.IsNullOrEmpty(path);
            bool isActualItem = (areaType == AreaType.RegularItem);

            if (areaType == AreaType.RegularItem && !hasPath)
            {
                throw new ArgumentException("'path' argument must not be empty when inserting an item.'");
            }
            else if (!isActualItem && hasPath)
            {
                if (areaType == AreaType.NoneFormatItem)
                {
                    throw new ArgumentException("'path' argument must be empty when inserting none format.");
                }
            }

            using (Globals.WordExtender.SuspendedLayout())
            {
                Range range = GetRangeForInsert(docExtender, index, endIndex);

                //FIX range alignment
                if (endIndex.HasValue && endIndex > index && areaType == AreaType.NewItemPlaceholder && range.Characters[range.Characters.Count].Text == "\r")
                {
                    range = GetRangeByPosition(docExtender, range.Start, range.End - 1);
                }

                //FIX: the position of bookmarks have to be changed, since they're hit on
                //insertXml. Before that we must check is such a problem has occurred.
                string recoveryBookmarkGuid;
                // A tracking bookmark starting right after the insert point would be widened or
                // shifted by the insertion. Its start is pushed forward by one now and pulled back
                // by one after the insert, so it keeps its own content. For example, with index 10
                // the bookmark found at 11 becomes 12..End and later returns to 11..End, relative
                // to the text after insertion.
                int elementToPush = index + 1;
                bool wasRecoveryRequired = RepositionBookmark(docExtender, elementToPush, 1, 0, out recoveryBookmarkGuid);

                if (areaType != AreaType.RegularItem)
                {
                    string bookName = BookmarkHelper.GetBookmarkNameByGuid(guid, areaType);

                    // Inserting a picture into an empty range leaves nothing for the bookmark to
                    // span, so a single space is placed first.
                    if (range.Text == null || range.Text.Length == 0)
                    {
                        range.Text = " ";
                    }

                    InlineShape img = InsertImageToRange(range, areaType);
                    // Spaces on both sides of the image keep typed text outside the area's
                    // bookmark. The trailing space is added only for a span insert (endIndex
                    // given).
                    img.Range.InsertBefore(" ");
                    if (endIndex.HasValue)
                    {
                        range.InsertAfter(" ");
                    }

                    // The bookmark is added after the padding spaces, so the range at this point
                    // covers the image together with its surrounding text.
                    object bookRng = range;
                    range.Bookmarks.Add(bookName, ref bookRng);
                }
                else
                {
                    range.InsertFile(path, ref Globals.Missing,
                                 ref Globals.Missing, ref Globals.Missing,
                                 ref Globals.Missing);
                }

                //FIX RECOVER bookmark position
                if (wasRecoveryRequired)
                {
                    RepositionBookmark(docExtender, recoveryBookmarkGuid, -1, 0);
                }
            }
        }

        /// <summary>
        /// Only the first bookmark of the selection is pushed down. The result is false when the
        /// selection has no bookmarks.
        /// </summary>
        public static bool PushCurrentBookmarkDown(DocumentExtender document)
        {
            if (Globals.WordApplication.Selection.Bookmarks.Count > 0)
            {
                Bookmark bookToReposition = null;
                foreach (Bookmark element in Globals.WordApplication.Selection.Bookmarks)
                {
                    bookToReposition = element;
                    break;
                }

                Log.ClientLog.Debug("Stam3!!!!");
                PushBookmarkDown(document, bookToReposition);
                return true;
            }

            return false;
        }

        public static void PushBookmarkDown(DocumentExtender document, Bookmark bm)
        {
            // get current cursor position to keep track of it later.
            int originalCursorPosition = PositionOperations.GetCurrentCursorPosition();

            Log.ClientLog.Debug("Stam!!!!");
            // The bookmark start is moved one character to the right so that the paragraph typed
            // just before it falls outside the bookmark. Its start is then moved back by one, so
            // it ends up one paragraph lower with the same content.
            string bookmarkGuid;
            if (RepositionBookmark(document, bm, 1, 0, out bookmarkGuid))
            {
                // Typing at the cursor moves the selection, so the cursor is put back to where it
                // was on entry. That position was taken before the insert and is not shifted, so
                // it keeps the same index.
                Bookmark movedBookmark = BookmarkHelper.FindBookmarkByGuid(document.WordDocument, bookmarkGuid);
                PositionOperations.SetCursorPosition(movedBookmark.Start - 1);
                Globals.WordApplication.Selection.TypeParagraph();
                //do not forget to correct the position.
                RepositionBookmark(document, bookmarkGuid, -1, 0);
                PositionOperations.SetCursorPosition(originalCursorPosition);
            }
        }

        public static bool RepositionBookmark(DocumentExtender document, string bookmarkGuid, int startOffset, int endOffset)
        {
            Bookmark bookmark = BookmarkHelper.FindBookmarkByGuid(document.WordDocument, bookmarkGuid);
            if (bookmark != null)
            {
                RepositionBookmark(document, bookmark, startOffset, endOffset);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only a bookmark recognised by BookmarkHelper.IsSelraNiaBookmark at the exact position is
        /// moved. Other bookmarks at that point are ignored. A position at the content end makes
        /// GetRangeByPosition throw ArgumentException, which is treated as "nothing to move". When
        /// the result is false, bookmarkGuid is null.
        /// </summary>
        public static bool RepositionBookmark(DocumentExtender document, int bookmarkPosition, int startOffset, int endOffset, out string bookmarkGuid)
        {
            bookmarkGuid = null;

            Range range = null;
            try
            {
                range = GetRangeByPosition(document, bookmarkPosition, bookmarkPosition);
            }
            catch (ArgumentException)
            {
                // ignore, no bookmark is repositioned
            }

            if (range != null && range.Bookmarks.Count > 0)
            {
                bool containsSelraNiaBookmark = false;
                Bookmark containedBookmark = null;

                foreach (Bookmark currBookmark in range.Bookmarks)
                {
                    containedBookmark = currBookmark;
                    if (BookmarkHelper.IsSelraNiaBookmark(containedBookmark))
                    {
                        containsSelraNiaBookmark = true;
                        break;
                    }
                }

                if (containsSelraNiaBookmark)
                {
                    RepositionBookmark(document, containedBookmark, startOffset, endOffset, out bookmarkGuid);
                    return true;
                }
            }

            return false;
        }

        public static bool RepositionBookmark(DocumentExtender document, Bookmark bm, int startOffset, int endOffset)
        {
            string recoveryBookmarkGuid;
            return RepositionBookmark(document, bm, startOffset, endOffset, out recoveryBookmarkGuid);
        }

        /// <summary>
        /// Bookmarks cannot be resized in place, so the bookmark is deleted and recreated with the
        /// same guid and type. Any Bookmark reference held by callers is stale after this call. The
        /// result is false when Word placed the new bookmark somewhere other than the requested
        /// start and end, for example when the range was adjusted at a paragraph or table boundary.
        /// </summary>
        public static bool RepositionBookmark(DocumentExtender document, Bookmark bm, int startOffset, int endOffset, out string bookmarkGuid)
        {
            ExceptionHelper.ThrowIfArgumentNull(document, "document");
            ExceptionHelper.ThrowIfArgumentNull(bm, "bm");
            Log.ClientLog.Debug("offset: " + bm.Start + " " + bm.End + " " + startOffset + " " + endOffset);

            // Bookmark found, calculate new bookmark size
            int newBookmarkStart = bm.Start + startOffset;
            int newBookmarkEnd = bm.End + endOffset;

            // Prepare new bookmark
            bookmarkGuid = BookmarkHelper.GetGuidFromBookmark(bm);
            BookmarkType bookmarkType = BookmarkHelper.GetBookmarkType(bm);

            // The range is computed before the old bookmark is deleted, because bm.Start and
            // bm.End cannot be read afterwards. GetRangeByPosition throws when the new end equals
            // the content end, and in that case the old bookmark is left untouched.
            Range newBookmarkRange = GetRangeByPosition(document, newBookmarkStart, newBookmarkEnd);

            // Delete old bookmark & create a new one
            bm.Delete();
            Bookmark newBookmark = BookmarkHelper.CreateBookmark(document.WordDocument, bookmarkGuid, newBookmarkRange, bookmarkType);

            // Verify bookmark position (also tells if bookmark exists)
            if (newBookmark.Start != newBookmarkStart || newBookmark.End != newBookmarkEnd)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The loop moves right one character at a time from the bookmark end and stops at the next
        /// bookmark. Otherwise it stops at the first paragraph mark, which it deletes by
        /// backspacing from just after it; this joins the following paragraph onto the area.
        /// None-format areas skip this step and also skip the alignment fix. If no bookmark or
        /// paragraph mark follows, the loop depends on SetCursorPosition clamping at the content
        /// end.
        /// </summary>
        public static void AdjustInsertedRange(Bookmark insertedBookmark, bool RTL, string areaGuid, bool isNoneFormat)
        {
            if (insertedBookmark != null)
            {
                int bookmarkEnd = insertedBookmark.Range.End;

                //searching the first \par after bookmark end
                while (!isNoneFormat)
                {
                    PositionOperations.SetCursorPosition(bookmarkEnd);
                    if (Globals.WordApplication.Selection.Bookmarks.Count > 0)
                    {
                        break;
                    }
                    if (Globals.WordApplication.Selection.Characters.First.Text == "\r")
                    {
                        PositionOperations.SetCursorPosition(bookmarkEnd + 1);
                        Globals.WordApplication.Selection.TypeBackspace();
                        break;
                    }
                    bookmarkEnd++;
                }

                //set new position on bookmark
                insertedBookmark.Select();
                if (!isNoneFormat)
                {
                    FixRangeAlignment(Globals.WordApplication.Selection.Range, RTL);
                }
            }
            else
            {
                Log.ClientLog.Error("Failed to set RTL for inserted bookmark. Area id: " + areaGuid);
            }
        }

        public static void InsertFileToSelection(DocumentExtender docExtender, string path, string areaGuid)
        {
            InsertAreaToSelection(docExtender, path, areaGuid, AreaType.RegularItem);
        }

        public static void InsertSpecialAreaToSelection(DocumentExtender docExtender, string areaGuid, AreaType areaType)
        {
            InsertAreaToSelection(docExtender, null, areaGuid, areaType);
        }

        public static void InsertHtmlToSelection(string html)
        {
            InsertHtml(Globals.WordApplication.Selection.Range, html);
        }

        /// <summary>
        /// HTML is written to a temporary .htm file and inserted with InsertFile, so that Word
        /// performs the HTML import. The file is written as UTF-8 to match the bytes with the
        /// encoding. The temp name from GetTempFileName gets a new extension, so the original empty
        /// .tmp file it created is not the one deleted here.
        /// </summary>
        public static void InsertHtml(Range targetRange, string html)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            using (Globals.WordExtender.SuspendedLayout())
            {
                // Selection-change handling is suppressed during the insert; the finally block
                // resets it and deletes the temp file even if the insert throws.
                ApplicationControlFlags.IgnoreSelectionChange = true;
                var tempFilePath = Path.ChangeExtension(Path.GetTempFileName(), "htm");
                html = FixHtml(html);
                File.WriteAllText(tempFilePath, html, System.Text.Encoding.UTF8);
                sw.Stop();
                Log.ClientLog.Info("end direction " + sw.Elapsed);
                sw.Reset();
                sw.Start();
                try
                {
                    targetRange.InsertFile(tempFilePath, ref Globals.Missing, ref Globals.Missing, ref Globals.Missing, ref Globals.Missing);
                    // The backspace removes the character just before the selection, which is the
                    // paragraph mark left by the file import. This only has the right effect when
                    // the selection is at the end of the inserted content.
                    Globals.WordApplication.Selection.TypeBackspace();
                    sw.Stop();
                    Log.ClientLog.Info("end InsertFile " + sw.Elapsed);
                    sw.Reset();
                    sw.Start();
                }
                finally
                {
                    ApplicationControlFlags.IgnoreSelectionChange = false;
                    File.Delete(tempFilePath);
                    sw.Stop();
                    Log.ClientLog.Info("end Delete " + sw.Elapsed);
                }
            }
        }

        /// <summary>
        /// The result is the position where an edit area may be inserted, and the document may be
        /// changed to make room. A position at the start of the content, or one on a bookmark when
        /// forcePosition is set, moves the whole content down one paragraph and returns position +
        /// 1. Inside a table, the start of the first cell is used. For normal areas a multi-cell
        /// selection is merged into one cell first.
        /// </summary>
        public static int PreparePositionForEditArea(DocumentExtender document, int position, bool forcePosition, bool isNoneFormat)
        {
            Range positionRange = GetRangeByPosition(document, position, position);

            //MoveRight seems to also consider the range to 'get inside' a range when it's the end point of a range. e.g. a\r
            if (positionRange.IsEndOfRowMark)
            {
                position++;
                positionRange = GetRangeByPosition(document, position, position);
            }

            if (position == document.WordDocument.Content.Start ||
                (forcePosition && positionRange.Bookmarks.Count > 0))
            {
                RelocateEntireContentDown(document);
                return position + 1;
            }

            if ((bool)positionRange.get_Information(WdInformation.wdWithInTable) &&
                positionRange.Cells.Count > 0)
            {
                if (isNoneFormat)
                {
                    if (positionRange.Cells.Count > 1)
                    {
                        //handle selection of multiple cells - use the first one
                        position = Globals.WordApplication.Selection.Cells[1].Range.Start;
                        return position;
                    }
                }
                else
                {
                    position = positionRange.Cells[1].Range.Start;
                    if (positionRange.Cells.Count > 1)
                    {
                        //handle selection of multiple cells - merging cells into one big cell
                        positionRange.Cells.Merge();
                    }
                }
                return position;
            }

            position = MakeRoomForEditArea(document, position, positionRange);
            return position; 
        }

        /// <summary>
        /// Relocates the given document content down using a 'spare' paragraph.
        /// </summary>
        public static void RelocateEntireContentDown(DocumentExtender document)
        {
            var docContent = document.WordDocument.Content;
            int startPosition = 0;
            // Content.End is the position after the final paragraph mark, which GetRangeByPosition
            // rejects. Subtracting one gives the last usable position. For example, content of End
            // 50 is relocated over 0..49.
            int endPosition = docContent.End - 1; // content's end is the last 'room' position, subtract 1 for relocating
            RelocateRangeDown(document, startPosition, endPosition);
        }

        public static void RelocateRangeDown(DocumentExtender document, int startPosition, int endPosition)
        {
            ExceptionHelper.ThrowIfArgumentNull(document, "document");
            ExceptionHelper.ThrowIfArgumentNegative(startPosition, "startPosition");
            ExceptionHelper.ThrowIfArgumentNegative(endPosition, "endPosition");
            if (startPosition > endPosition)
            {
                throw new ArgumentException("Start position must not be greater than end position.");
            }

            // The spare paragraph is inserted at the end before relocation. Relocate then moves
            // the range below it, so the empty paragraph ends up at startPosition. When start
            // equals end, only the empty paragraph is added.
            Range endPositionRange = GetRangeByPosition(document, endPosition, endPosition);
            endPositionRange.InsertParagraph();

            int freeRoomParagraphPosition = endPosition + 1;

            //FREE UP THE AREA FOR THE NEW ITEM
            if (endPosition != startPosition)
            {
                Range docRangeToMove = GetRangeByPosition(document, startPosition, endPosition);

                //Set the paragraph-formatting of the 'free paragraph' to the format of the current paragraph
                Range freeParagraphRange = GetRangeByPosition(document, freeRoomParagraphPosition, freeRoomParagraphPosition);
                // The spare paragraph is given the formatting of the first moved paragraph, so
                // after the swap the free room looks like the text that was there before.
                freeParagraphRange.Paragraphs[1].Format = docRangeToMove.Paragraphs[1].Format;

                //Actually relocate down
                docRangeToMove.Relocate((int)WdRelocate.wdRelocateDown);
            }
        }

        /// <summary>
        /// Creates a range starting at the given start position and ending at the given end position. If the start position is greater than the end position, the end position is set to the start position.
        /// </summary>
        /// <param name="document">Host document.</param>
        /// <param name="startPosition">Range start index.</param>
        /// <param name="endPosition">Range inclusive end position.</param>
        public static Range GetRangeByPosition(DocumentExtender document, int startPosition, int endPosition)
        {
            // When start is after end, the range collapses to the start position rather than
            // failing. Only an end equal to Content.End throws; a larger end is not checked here.
            if (startPosition > endPosition)
            {
                Log.ClientLog.Error("startPosition must not be greater than endPosition!!!!");
                endPosition = startPosition;
            }

            if (endPosition == document.WordDocument.Content.End)
            {
                throw new ArgumentOutOfRangeException("endPosition", endPosition, "endPosition must not be equal or greater than the document content end position");
            }

            object start = startPosition;
            object end = endPosition;
            return document.WordDocument.Range(ref start, ref end);
        }

        /// <summary>
        /// Clones the source document content to the destination document. Sustems devised to make sure the destination document take into
        /// consideration the status of the copied document. Such things that the new document will be clean of SelraNia garbage and will reflect
        /// the range it has been copied at.
        /// Source document remains unchanged.
        /// </summary>
        /// <param name="origDocument"> source document</param>
        /// <param name="destDocument">destination document</param>
        public static void CloneDocumentContent(DocumentExtender origDocument, DocumentExtender destDocument, Dictionary<string, string> guidMapping)
        {
            // The reading order is captured before copying and set again afterwards, because the
            // WML insert or the paste can change the destination's paragraph direction.
            WdReadingOrder readingOrder = origDocument.WordDocument.Content.ParagraphFormat.ReadingOrder;

            try
            {
                // IgnoreNewDocument is set while the XML is read or content is copied, because
                // these calls can make Word raise new-document events that the add-in should not
                // handle.
                ApplicationControlFlags.IgnoreNewDocument = true;
                string wml;
                try
                {
                    wml = origDocument.WordDocument.Content.get_XML(false);
                }
                finally
                {
                    ApplicationControlFlags.IgnoreNewDocument = false;
                }

                // Guids in the WML text are replaced before insertion, so the copied bookmarks get
                // new identifiers and do not clash with those in the source. Position 1 is clipped
                // by GetRangeForInsert when the destination is shorter.
                wml = ReplaceGuids(wml, guidMapping);
                InsertWml(destDocument, 1, wml);
            }
            catch
            {
                ApplicationControlFlags.IgnoreNewDocument = true;
                try
                {
                    origDocument.WordDocument.Content.Copy();
                }
                finally
                {
                    ApplicationControlFlags.IgnoreNewDocument = false;
                }

                destDocument.WordDocument.Content.Paste();
                ClearClipboard();
                ReplaceGuids(destDocument, guidMapping);
            }

            destDocument.WordDocument.Content.ParagraphFormat.ReadingOrder = readingOrder;

            destDocument.ActivateDocumentWindow();
        }

        public static void ClearClipboard()
        {
            try
            {
                // Placing a single space with retries (10 attempts, 25 ms apart) replaces the
                // copied document content. Failures are ignored because the clipboard can be
                // locked by another process.
                Clipboard.SetDataObject(" ", false, 10, 25);
            }
            catch
            {
            }
        }

        public static string GetRangeContentAsHtml(Range range)
        {
            return RangeContentFetcherHelper.GetRangeContentAsHtml(range);
        }      

        public static string GetRangeContentAsPlainText(Range range)
        {
            string selectedContent = string.Empty;
            try
            {
                selectedContent = range.Text;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Could not get selected text", ex);
            }
            return selectedContent;
        }

        public static Range GetRangeForInsert(DocumentExtender document, int index)
        {
            return GetRangeForInsert(document, index, index);
        }


        /// <summary>
        /// Retrieves the range for an insert operation. Performs range size validation and index clipping in order to avoid invalid operations attempts.
        /// </summary>
        /// <param name="index">Position for insert.</param>
        /// <param name="endIndex">End index for an insert tag's range. Should be null is a 'normal' insert operation is desired (for example Undo).</param>
        public static Range GetRangeForInsert(DocumentExtender document, int index, int? endIndex)
        {
            // Indexes past the document are clipped to Content.End - 1, the last position
            // GetRangeByPosition accepts. For example, with End 30, index 45 becomes 29. A null
            // endIndex produces a collapsed range at index. Negative values throw instead of being
            // clipped.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", index, "'index' must not be negative.");
            }
            if (endIndex < 0)
            {
                throw new ArgumentOutOfRangeException("endIndex", endIndex, "'endIndex' must not be negative.");
            }

            if (index >= document.WordDocument.Content.End)
            {
                index = document.WordDocument.Content.End - 1;
            }
            if (endIndex == null)
            {
                endIndex = index;
            }
            else
            {
                if (endIndex >= document.WordDocument.Content.End)
                {
                    endIndex = document.WordDocument.Content.End - 1;
                }
            }

            return GetRangeByPosition(document, index, (int)endIndex);
        }

        /// <summary>
        /// Each pair is applied in turn to the already modified text. If a new guid equals a later
        /// old key, it is replaced again.
        /// </summary>
        private static string ReplaceGuids(string wml, Dictionary<string, string> guidMapping)
        {
            ExceptionHelper.ThrowIfArgumentNull(guidMapping, "guidMapping");

            string modifiedWml = wml;
            foreach (KeyValuePair<string, string> guidPair in guidMapping)
            {
                modifiedWml = BookmarkHelper.ReplaceGuid(modifiedWml, guidPair.Key, guidPair.Value);
            }

            return modifiedWml;
        }

        /// <summary>
        /// Replaces guids found in bookmarks to guids of a new value
        /// </summary>
        /// <param name="document"> document which guids should be replaced </param>
        /// <param name="guidMapping"> dictionary of guids old and new guids </param>
        private static void ReplaceGuids(DocumentExtender document, Dictionary<string, string> guidMapping)
        {
            ExceptionHelper.ThrowIfArgumentNull(guidMapping, "guidMapping");

            foreach (KeyValuePair<string, string> guidPair in guidMapping)
            {
                BookmarkHelper.ReplaceGuid(document.WordDocument, guidPair.Key, guidPair.Value);
            }
        }

        /// <summary>
        /// This function fixes functional problems with text ranges inserted inside tables in a LTR document. That means that the text directionality
        /// of the inserted range should match the reading order and the paragraph alignment should also match (that means that when reading order is LRT,
        /// there will be no right-justified paragraphs)
        /// </summary>
        /// <param name="range"> range that has been inserted </param>
        /// <param name="RTL"> indicates whether the document reading order is RTL </param>
        public static void FixRangeAlignment(Range range, bool RTL)
        {
            try
            {
                if (RTL)
                {
                    range.Select();
                    range.Application.Selection.RtlPara();
                }
                else
                {
                    range.Select();
                    range.Application.Selection.LtrPara();
                }
            }
            catch (COMException ex)
            {
                Log.ClientLog.Error("Failed to fix range or table alignment", ex);
            }
        }

        /// <summary>
        /// Only explicit left and right alignment are switched. Centered and justified paragraphs
        /// keep their alignment, while the reading order is set on every paragraph.
        /// </summary>
        private static void FixRangeAlignment(Range range, WdParagraphAlignment align, WdReadingOrder order)
        {
            foreach (Paragraph currentParagraph in range.Paragraphs)
            {
                if (currentParagraph.Alignment == WdParagraphAlignment.wdAlignParagraphRight || currentParagraph.Alignment == WdParagraphAlignment.wdAlignParagraphLeft)
                {
                    currentParagraph.Alignment = align;
                }
                currentParagraph.ReadingOrder = order;
            }
        }

        /// <summary>
        /// Fix the html for correct rendering on target application 
        /// </summary>
        /// <param name="html">html to correct</param>
        private static string FixHtml(string html)
        {
            return html.Replace("text-align:right;", "")
                .Replace("text-align:left;", "")
                .Replace("align=left", "")
                .Replace("align=right", "")
                .Replace("align:right;", "")
                .Replace("align:left;", "")
                .Replace("direction:ltr;", "")
                .Replace("direction:rtl;", "")
                .Replace("line-height:", "line-1height1:")
                .Replace("TEXT-ALIGN:RIGHT;", "")
                .Replace("TEXT-ALIGN:LEFT;", "")
                .Replace("ALIGN=LEFT", "")
                .Replace("ALIGN=RIGHT", "")
                .Replace("ALIGN:RIGHT;", "")
                .Replace("ALIGN:LEFT;", "")
                .Replace("DIRECTION:LTR;", "")
                .Replace("DIRECTION:RTL;", "")
                .Replace("LINE-HEIGHT:", "line-1height1:")
                .Replace("MsoNormal", "")
                .Replace("<title />", "");
        }

        /// <summary>
        /// UNSPECIFIED_LINE_SPACING means no rule was given, and it maps to single spacing. A rule
        /// value that Word rejects also falls back to single spacing. The spacing value is applied
        /// only within MIN_LINE_SPACING..MAX_LINE_SPACING, so 0 keeps the current spacing.
        /// </summary>
        public static void SetLineSpacing(ParagraphFormat pf, int lineSpacingRule, float lineSpacing)
        {
            if (lineSpacingRule == UNSPECIFIED_LINE_SPACING)
            {
                pf.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
            }
            else
            {
                try
                {
                    pf.LineSpacingRule = (WdLineSpacing)lineSpacingRule;
                }
                catch (Exception)
                {
                    pf.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;

                }
            }

            if (lineSpacing >= MIN_LINE_SPACING && lineSpacing <= MAX_LINE_SPACING)
            {
                pf.LineSpacing = lineSpacing;
            }
        }

        public static void SetMinLineSpacing(ParagraphFormat pf)
        {
            Globals.WordApplication.Selection.ParagraphFormat.LineSpacing = MIN_LINE_SPACING;
        }

        public static void RemoveMinLineSpacing(ParagraphFormat pf)
        {
            // The exact float comparison only matches a value stored as MIN_LINE_SPACING. The
            // reset passes 0, so only the rule changes to single spacing.
            if (pf.LineSpacing == MIN_LINE_SPACING)
            {
                SetLineSpacing(pf, DocumentOperationsHelper.UNSPECIFIED_LINE_SPACING, 0);
            }
        }

        public static WdLanguageID GetLanguageByCulture(CultureInfo culture)
        {
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            //http://www.microsoft.com/globaldev/reference/winlocalization.aspx
            switch (culture.TwoLetterISOLanguageName)
            {
                case "he":
                    return WdLanguageID.wdHebrew; //0x040D "HEBREW.ISRAEL";
                case "de":
                    return WdLanguageID.wdGerman; //German
                default:
                    return WdLanguageID.wdEnglishUS; //US-English
            }
        }

        public static class PositionOperations
        {
            /// <summary>
            /// Starting at the selection end, the position moves to the end of every tracking
            /// bookmark that covers it, repeating while the position still advances. A new item is
            /// therefore placed after nested or adjacent areas. The previousSelectionEnd check
            /// stops the loop when a bookmark does not move the position forward.
            /// </summary>
            public static int GetNewItemPosition(DocumentExtender document)
            {
                int currentSelectionEnd = GetCurrentSelectionEndPosition();
                //The '-1' is just an initial value in order to avoid infinite loop. It doesn't stand for real position.
                int previousSelectionEnd = -1;
                try
                {
                    ApplicationControlFlags.IgnoreSelectionChange = true;
                    using (Globals.WordExtender.SuspendedLayout())
                    {
                        Range selectionRange = GetRangeByPosition(document, currentSelectionEnd, currentSelectionEnd);

                        //determine the position where the new area begins its data, and place it according to it.
                        //when editing a NIP message, the position data is taken from where the message starts, but place should be taken as where it ends.
                        while (BookmarkHelper.GetSelraNiaBookmarkFromRange(selectionRange) != null && previousSelectionEnd < currentSelectionEnd)
                        {
                            previousSelectionEnd = currentSelectionEnd;
                            foreach (Bookmark currentBookmark in selectionRange.Bookmarks)
                            {
                                //Not checking if bookmark end is smaller than currentSelectionEnd beacuse if a bookmark is not in the current range then it is irrelevant to our position.
                                if (currentBookmark.End > currentSelectionEnd)
                                {
                                    currentSelectionEnd = currentBookmark.End;
                                }
                            }
                            selectionRange = GetRangeByPosition(document, currentSelectionEnd, currentSelectionEnd);
                        }

                        //MoveRight seems to also consider the range to 'get inside' a range when it's the end point of a range. e.g. a\r
                        if (selectionRange.IsEndOfRowMark)
                        {
                            currentSelectionEnd++;
                        }
                    }
                }
                finally
                {
                    ApplicationControlFlags.IgnoreSelectionChange = false;
                }
                return currentSelectionEnd;
            }

            public static int GetCurrentCursorPosition()
            {
                return Globals.WordApplication.Selection.Start;
            }

            public static int GetCurrentSelectionEndPosition()
            {
                int currentSelectionEnd = Globals.WordApplication.Selection.End;
                // The selection can sit at Content.End, which GetRangeByPosition rejects, so it is
                // moved back by one.
                if (currentSelectionEnd >= Globals.WordApplication.ActiveDocument.Content.End)
                {
                    currentSelectionEnd--;
                }
                return currentSelectionEnd;
            }

            public static void SetCursorPosition(int positionIndex)
            {
                positionIndex = DocumentOperationsHelper.PositionOperations.FixOutOfRangePosition(positionIndex);
                Globals.WordApplication.Selection.SetRange(positionIndex, positionIndex);
            }

            /// <summary>
            /// Positions are clamped to the active document's content bounds, which lets callers
            /// step past either end without throwing. The active document is used, not a document
            /// passed in.
            /// </summary>
            public static int FixOutOfRangePosition(int positionIndex)
            {
                if (positionIndex > Globals.WordApplication.ActiveDocument.Content.End)
                {
                    positionIndex = Globals.WordApplication.ActiveDocument.Content.End;
                }
                else if (positionIndex < Globals.WordApplication.ActiveDocument.Content.Start)
                {
                    positionIndex = Globals.WordApplication.ActiveDocument.Content.Start;
                }
                return positionIndex;
            }
        }

        public static class UndoRedoOperations
        {
            public static void ClearUndoRedoQues(Microsoft.Office.Interop.Word.Document document)
            {
                document.UndoClear();
            }

            /// <summary>
            /// Undo failures are logged and not rethrown, so callers cannot tell whether all the
            /// requested steps were undone.
            /// </summary>
            public static void Undo(DocumentExtender document, int times)
            {
                try
                {
                    object obj = times;
                    document.WordDocument.Undo(ref obj);
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Undo didn't succeed", ex);
                }
            }
        }
    }
}
