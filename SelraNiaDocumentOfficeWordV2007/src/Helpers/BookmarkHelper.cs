using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using SelraNia.Document.Common;
using static SelraNia.Document.Office.Word.V2007.Helpers.DocumentOperationsHelper;
using SelraNia.Common.Logging;
using System.Threading;
using System.Runtime.InteropServices;

namespace SelraNia.Document.Office.Word.V2007.Helpers
{
	/// <summary>
	/// Provides methods for handling items' bookmarks.
	/// </summary>
	public static class BookmarkHelper
	{
        /// <summary>
        /// An owned bookmark name is a prefix followed by exactly BookmarkGuidLength characters, so
        /// "AB_" plus 32 gives 35 characters in all. Names of any other length are not treated as
        /// ours.
        /// </summary>
        private const string ITEM_BOOKMARK_PREFIX = "AB_";
        private const string NEW_ITEM_BOOKMARK_PREFIX = "ABNI_";

        /// <summary>
        /// For guids generated as strings.
        /// </summary>
        private const int BookmarkGuidLength = 32;

        /// <summary>
        /// Builds a bookmark name from the given guid.
        /// </summary>
        /// <param name="guid">Guid to name bookmark after.</param>
        /// <returns>A bookmark name.</returns>
        public static string GetBookmarkNameByGuid(string guid)
        {
            return BookmarkHelper.ITEM_BOOKMARK_PREFIX + guid;
        }

        /// <summary>
        /// Builds a bookmark name from the given guid and area type. 
        /// </summary>
        /// <param name="guid">Guid to name bookmark after.</param>
        /// <param name="areaType">Type of content that bookmark will contain.</param>
        /// <returns>A bookmark name.</returns>
        public static string GetBookmarkNameByGuid(string guid, AreaType areaType)
        {
            // Only NewItemContent maps to the new-item prefix; every other specific area type gets
            // the item prefix.
            AreaTypeUtil.ThrowIfNotSpecific(areaType);

            string bookmarkName;
            if (areaType == AreaType.NewItemPlaceholder)
            {
                bookmarkName = NEW_ITEM_BOOKMARK_PREFIX;
            }
            else
            {
                bookmarkName = ITEM_BOOKMARK_PREFIX;
            }
            bookmarkName += guid;

            return bookmarkName;
        }

        /// <summary>
        /// Builds a bookmark name from the given guid and bookmark type.
        /// </summary>
        /// <param name="guid">Guid to name bookmark after.</param>
        /// <param name="bmType">Bookmark type.</param>
        public static string GetBookmarkNameByGuid(string guid, BookmarkType bmType)
        {
            string bookmarkName;
            if (bmType == BookmarkType.NewItemPlaceholder)
            {
                bookmarkName = NEW_ITEM_BOOKMARK_PREFIX;
            }
            else if (bmType == BookmarkType.Item)
            {
                bookmarkName = ITEM_BOOKMARK_PREFIX;
            }
            else
            {
                throw new NotSupportedException(string.Format("Bookmark type '{0}' is not supported by this method.", bmType));
            }
            bookmarkName += guid;

            return bookmarkName;
        }

        /// <summary>
        /// Determines whether the given bookmark is an SelraNia-owned one.
        /// </summary>
        /// <param name="bookmark">Bookmark to check.</param>
        /// <returns>Whether the given bookmark is an SelraNia-owned one.</returns>
        public static bool IsSelraNiaBookmark(Bookmark bookmark)
        {
            return IsSelraNiaBookmark(bookmark.Name);
        }

        /// <summary>
        /// Determines whether the given bookmark is an SelraNia-owned one.
        /// </summary>
        /// <param name="bookmarkName">Bookmark name to check.</param>
        /// <returns>Whether the given bookmark is an SelraNia-owned one.</returns>
        public static bool IsSelraNiaBookmark(string bookmarkName)
        {
            return GetBookmarkType(bookmarkName) != BookmarkType.NonSelraNia;
        }

        /// <summary>
        /// Gets the type of bookmark given.
        /// </summary>
        /// <param name="bookmark">Bookmark to get type for.</param>
        /// <returns>Type of bookmark, or <see cref="BookmarkType.NonSelraNia"/> if it is unknown.</returns>
        public static BookmarkType GetBookmarkType(Bookmark bookmark)
        {
            return GetBookmarkType(bookmark.Name);
        }

        /// <summary>
        /// Gets the type of bookmark by its name.
        /// </summary>
        /// <param name="bookmarkName">Name of the bookmark to get type for.</param>
        /// <returns>Type of bookmark, or <see cref="BookmarkType.NonSelraNia"/> if it is unknown.</returns>
        public static BookmarkType GetBookmarkType(string bookmarkName)
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(bookmarkName, "bookmarkName");

            // Checked only by prefix and length; the characters after the prefix are not
            // validated.
            if (bookmarkName.StartsWith(ITEM_BOOKMARK_PREFIX) && bookmarkName.Length == ITEM_BOOKMARK_PREFIX.Length + BookmarkGuidLength)
            {
                return BookmarkType.Item;
            }
            else
            {
                // "AB_" is not a prefix of "ABNI_", so the two name forms cannot be confused.
                if (bookmarkName.StartsWith(NEW_ITEM_BOOKMARK_PREFIX) && bookmarkName.Length == NEW_ITEM_BOOKMARK_PREFIX.Length + BookmarkGuidLength)
                {
                    return BookmarkType.NewItemPlaceholder;
                }
            }
            return BookmarkType.NonSelraNia;
        }

        /// <summary>
        /// Gets a prefix of bookmark given its type.
        /// </summary>
        /// <param name="bt">Bookmark type to get prefix for.</param>
        public static string GetBookmarkPrefix(BookmarkType bt)
        {
            switch (bt)
            {
                case BookmarkType.Item:
                    return BookmarkHelper.ITEM_BOOKMARK_PREFIX;
                case BookmarkType.NewItemPlaceholder:
                    return NEW_ITEM_BOOKMARK_PREFIX;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the closest SelraNia bookmark to the given selection.
        /// </summary>
        /// <param name="selection">Selection to search SelraNia bookmark for.</param>
        /// <returns>SelraNia's bookmark, or null if none was found.</returns>
        public static Bookmark GetSelraNiaBookmarkFromSelection(Selection selection)
        {
            // With -1 as the position, any owned bookmark with End >= 0 qualifies, so the one with
            // the smallest End is picked.
            return GetSelraNiaBookmark(selection.Bookmarks, -1);
        }

        /// <summary>
        /// Gets the closest SelraNia bookmark to the given selection.
        /// </summary>
        /// <param name="selection">Selection to search SelraNia bookmark for.</param>
        /// <param name="lastSelectedPosition">If the user scroll down the page with the keybored, we need to know where is the last selected position in order to know what is the next bookmark.</param>
        /// <returns>SelraNia's bookmark, or null if none was found.</returns>
        public static Bookmark GetSelraNiaBookmarkFromSelection(Selection selection, int lastSelectedPosition)
        {
            ExceptionHelper.ThrowIfArgumentNull(selection, "selection");
            return GetSelraNiaBookmark(selection.Bookmarks, lastSelectedPosition);
        }

        public static Bookmark GetSelraNiaBookmarkFromRange(Range range)
        {
            ExceptionHelper.ThrowIfArgumentNull(range, "range");
            return GetSelraNiaBookmark(range.Bookmarks);
        }

        private static Bookmark GetSelraNiaBookmark(Bookmarks bookmarks)
        {
            return GetSelraNiaBookmark(bookmarks, PositionOperations.GetCurrentCursorPosition());
        }

        /// <summary> Find the closest SelraNia bookmark to the import position that also is found after the position .
        /// </summary>
        /// <param name="position">The import position</param>
        private static Bookmark GetSelraNiaBookmark(Bookmarks bookmarks, int position)
        {
            // Returns the owned bookmark whose End is after position and closest to it. When Ends
            // are equal the first one enumerated is kept.
            if (bookmarks.Count == 0)
            {
                return null;
            }
            Bookmark closestAbBookmark = null; //First SelraNia bookmark that is after position.
            foreach (Bookmark bookmark in bookmarks)
            {
                if (IsSelraNiaBookmark(bookmark) && bookmark.End > position)
                {
                    if (closestAbBookmark == null || (bookmark.End - position) < (closestAbBookmark.End - position))
                    {
                        closestAbBookmark = bookmark;
                    }
                }
            }
            return closestAbBookmark;
        }

        /// <summary>
        /// Gets the guid of the item represented by the given bookmark.
        /// </summary>
        /// <param name="bookmark">Bookmark to get guid from.</param>
        /// <returns>Guid of item represented by the given bookmark.</returns>
        public static string GetGuidFromBookmark(Bookmark bookmark)
        {
            ExceptionHelper.ThrowIfArgumentNull(bookmark, "bookmark");
            BookmarkType bookmarkType = BookmarkHelper.GetBookmarkType(bookmark);
            if (bookmarkType == BookmarkType.NonSelraNia)
            {
                throw new ArgumentException("The given bookmark is not SelraNia's", "bookmark");
            }
            string prefix = BookmarkHelper.GetBookmarkPrefix(bookmarkType);
            return bookmark.Name.Remove(0, prefix.Length);
        }

        /// <summary>
        /// Gets the bookmarks that are opened in Microsoft Word's standard bookmark tool (includes show hidden books).
        /// </summary>
        public static List<Bookmark> GetAllSelraNiaBookmarks(Microsoft.Office.Interop.Word.Document document)
        {
            // Sorted by start position. Bookmarks sharing a start are pushed to the next free key,
            // so none are lost, though an entry may then sort after one that truly starts later.
            SortedList<int, Bookmark> BookmarksByPosition = new SortedList<int, Bookmark>();
            Bookmarks bookmarks = GetBookmarksSafe(document);
            foreach (Bookmark bm in bookmarks)
            {
                if (BookmarkHelper.IsSelraNiaBookmark(bm))
                {
                    if (BookmarksByPosition.ContainsKey(bm.Start))
                    {
                        int i = 1;
                        while (BookmarksByPosition.ContainsKey(bm.Start + i))
                        {
                            i++;
                        }
                        BookmarksByPosition.Add(bm.Start + i, bm);
                    }
                    else
                    {
                        BookmarksByPosition.Add(bm.Start, bm);
                    }
                }
            }
            List<Bookmark> abBookmarks = new List<Bookmark>();
            foreach (KeyValuePair<int, Bookmark> pair in BookmarksByPosition)
            {
                abBookmarks.Add(pair.Value);
            }

            return abBookmarks;
        }

        /// <summary>
        /// Gets guids of all SelraNia-owned items in the given document.
        /// </summary>
        /// <param name="document">Document to get guids for.</param>
        /// <returns>Guids of all SelraNia-owned items in the given.</returns>
        public static List<string> GetAllSelraNiaBookmarkGuids(Microsoft.Office.Interop.Word.Document document)
        {
            List<string> guids = new List<string>();

            foreach (Bookmark bm in BookmarkHelper.GetAllSelraNiaBookmarks(document))
            {
                guids.Add(BookmarkHelper.GetGuidFromBookmark(bm));
            }

            return guids;
        }

        /// <summary>
        /// Looks for a bookmark by the given guid.
        /// </summary>
        /// <param name="document">Document to search in.</param>
        /// <param name="guid">Guid of bookmark to search for.</param>
        /// <returns>The found bookmark, or <see langword="null"/> if nothing was found.</returns>
        public static Bookmark FindBookmarkByGuid(Microsoft.Office.Interop.Word.Document document, string guid)
        {
            BookmarkType bmType;
            return FindBookmarkByGuid(document, guid, out bmType);    
        }

        /// <summary>
        /// Looks for a bookmark by a given guid.
        /// </summary>
        /// <param name="document">Document to search in.</param>
        /// <param name="guid">Guid of bookmark to search for.</param>
        /// <param name="bmType">Type of found bookmark. <see cref="BookmarkType"/></param>
        public static Bookmark FindBookmarkByGuid(Microsoft.Office.Interop.Word.Document document, string guid, out BookmarkType bmType)
        {
            // The item form is looked for first; bmType reports NewItem even when neither form is
            // found and null comes back.
            bmType = BookmarkType.Item;
            string bookmarkName = GetBookmarkNameByGuid(guid, BookmarkType.Item);
            Bookmark found = FindBookmarkByName(document, bookmarkName);
            if (found == null)
            {
                bookmarkName = GetBookmarkNameByGuid(guid, BookmarkType.NewItemPlaceholder);
                found = FindBookmarkByName(document, bookmarkName);
                bmType = BookmarkType.NewItemPlaceholder;
            }
            return found;
        }

        /// <summary>
        /// Finds a bookmark by name.
        /// </summary>
        /// <param name="document">Document to look in.</param>
        /// <param name="bookmarkName">Bookmark name to search for.</param>
        /// <returns>The found bookmark, or a <see langword="null"/> if nothing was found.</returns>
        public static Bookmark FindBookmarkByName(Microsoft.Office.Interop.Word.Document document, string bookmarkName)
        {
            // This throws instead of returning null when GetBookmarksSafe gave up retrying.
            Microsoft.Office.Interop.Word.Bookmarks bookmarks = GetBookmarksSafe(document);
            if (bookmarks == null)
            {
                throw new Exception("Could not get the bookmark collection.");
            }
            foreach (Bookmark bm in bookmarks)
            {
                if (bm != null && bm.Name == bookmarkName)
                {
                    return bm;
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces the guid with in a bookmark.
        /// </summary>
        /// <param name="document">Document to search for bookmark in.</param>
        /// <param name="currentGuid">Guid to replace.</param>
        /// <param name="newGuid">Guid to replace with.</param>
        public static void ReplaceGuid(Microsoft.Office.Interop.Word.Document document, string currentGuid, string newGuid)
        {
            Bookmark currentBookmark = BookmarkHelper.FindBookmarkByGuid(document, currentGuid);
            if (currentBookmark == null)
            {
                return;
            }
            ReplaceGuid(document, currentBookmark, newGuid);
        }

        /// <summary>
        /// Replaces guid in a given bookmark.
        /// </summary>
        /// <param name="document">Document to remove bookmark from (used to recreate it).</param>
        /// <param name="bookmark">Bookmark to replace in.</param>
        /// <param name="newGuid">Guid to replace with.</param>
        public static void ReplaceGuid(Microsoft.Office.Interop.Word.Document document, Bookmark bookmark, string newGuid)
        {
            BookmarkType bmType = GetBookmarkType(bookmark);
            // A copy is made under the new name before the old bookmark is deleted, so the range
            // survives the deletion. CreateBookmark then finds that copy by name and returns it
            // rather than adding a duplicate.
            Bookmark copiedBookmark = bookmark.Copy(GetBookmarkNameByGuid(newGuid, bmType));
            bookmark.Delete();
            CreateBookmark(document, newGuid, copiedBookmark.Range, bmType);
        }

        /// <summary>
        /// Replaces guid with new one in a wml.
        /// </summary>
        /// <param name="WML">WML to search for current guid.</param>
        /// <param name="currentGuid">Guid to replace.</param>
        /// <param name="newGuid">Guid to replace with.</param>
        /// <returns>WML with new guid.</returns>
        public static string ReplaceGuid(string wml, string currentGuid, string newGuid)
        {
            string currentBookmarkName = BookmarkHelper.GetBookmarkNameByGuid(currentGuid, BookmarkType.Item);
            string newBookmarkName = BookmarkHelper.GetBookmarkNameByGuid(newGuid, BookmarkType.Item);
            // Plain text replacement. The new-item form is used only when the item-form name is
            // absent, and every occurrence of the chosen name is replaced.
            if (wml.IndexOf(currentBookmarkName) < 0)
            {
                currentBookmarkName = BookmarkHelper.GetBookmarkNameByGuid(currentGuid, BookmarkType.NewItemPlaceholder);
                newBookmarkName = BookmarkHelper.GetBookmarkNameByGuid(newGuid, BookmarkType.NewItemPlaceholder);
            }
            return wml.Replace(currentBookmarkName, newBookmarkName);
        }

        /// <summary>
        /// Creates a bookmark on the given range.
        /// </summary>
        /// <param name="document">Document to create bookmark on.</param>
        /// <param name="guid">Guid to name bookmark after.</param>
        /// <param name="bookmarkRange">Range to create bookmark on.</param>
        /// <returns>Created bookmark.</returns>
        public static Bookmark CreateBookmark(Microsoft.Office.Interop.Word.Document document, string guid, Range bookmarkRange, BookmarkType bmType)
        {
            object range = bookmarkRange;
            string bmName = BookmarkHelper.GetBookmarkNameByGuid(guid, bmType);
            Bookmark created = null;
            // When the name already exists the existing bookmark is returned and the given range
            // is ignored; the lookup checks the item form first.
            if (GetBookmarksSafe(document).Exists(bmName))
            {
                created = BookmarkHelper.FindBookmarkByGuid(document, guid);
            }
            else
            {
                created = GetBookmarksSafe(document).Add(bmName, ref range);
            }
            return created;
        }

        /// <summary>
        /// Deletes a bookmark as well as its contents.
        /// </summary>
        /// <param name="document">Document to delete bookmark from.</param>
        /// <param name="bookmarkToDelete">Bookmark to delete.</param>
        public static void DeleteBookmarkWithContent(Microsoft.Office.Interop.Word.Document document, Bookmark bookmarkToDelete)
        {
            string bmName = bookmarkToDelete.Name;

            // Contained tables are removed before the range is deleted. The name is looked up
            // again afterwards because removing tables may also remove the bookmark.
            BookmarkHelper.RemoveContainedTables(bookmarkToDelete);

            if (BookmarkHelper.FindBookmarkByName(document, bmName) != null)
            {
                bookmarkToDelete.Range.Delete(ref Globals.Missing, ref Globals.Missing);
                BookmarkHelper.DeleteBookmark(bookmarkToDelete);
            }
        }

        /// <summary>
        /// Deleting a table moves later tables down by one, so the index only advances when the
        /// table at it is kept.
        /// </summary>
        private static void RemoveContainedTables(Bookmark bookmark)
        {
            int tablesCount = bookmark.Range.Tables.Count;
            int index = 1;
            while (index <= tablesCount)
            {
                if (bookmark.Range.Tables[index].Range.InRange(bookmark.Range))
                {
                    bookmark.Range.Tables[index].Delete();
                    tablesCount--;
                }
                else
                {
                    index++;
                }
            }
        }

		/// <summary>
		/// Deletes a Bookmark.
		/// </summary>
		/// <param name="bookmarkToDelete">Bookmark to delete.</param>
        public static void DeleteBookmark(Bookmark bookmarkToDelete)
		{			
			try
			{
				bookmarkToDelete.Delete();
			}
			catch
			{
			}
		}

        /// <see cref="https://kb.altova.com/display/public/DOC/Bug+-+frequent+error+when+adding+or+editing+text+in+a+SXD+file+in+Wordprocessing+view"/>
        public static Bookmarks GetBookmarksSafe(Microsoft.Office.Interop.Word.Document document)
        {
            int maxMillisecondsDelay = 10000;
            int initialMillisecondsDelay = 50;
            Bookmarks bookmarks = null;
            bool mainThread = Globals.IsMainThread;

            // Retries only on the "call was rejected" COM error, doubling the wait from 50 ms up
            // to 10 s in all. Any other COM error is thrown to the caller. Returns null if the
            // call is still rejected after the last try.
            while (initialMillisecondsDelay < maxMillisecondsDelay)
            {
                try
                {
                    bookmarks = document.Bookmarks;
                }
                catch (COMException com_ex)
                {
                    if (com_ex.ErrorCode == ComExceptionCommandFailedErrorCode)
                    {
                        // On the main thread, pending messages are pumped instead of sleeping so
                        // Word can finish the operation that is blocking the call.
                        if (mainThread)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }
                        else
                        {
                            Thread.Sleep(initialMillisecondsDelay);
                        }
                        initialMillisecondsDelay *= 2;
                    }
                    else
                    {
                        throw;
                    }

                    continue;
                }

                break; // Success.
            }

            return bookmarks;
        }

        static readonly int ComExceptionCommandFailedErrorCode = -2147417846;
    }
}
