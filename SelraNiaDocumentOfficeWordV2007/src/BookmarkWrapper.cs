/*
 * Wraps a Word interop bookmark behind the host bookmark interface, exposing the raw bookmark and
 * reading its name live from Word.
 */
using System;
using MSWord = Microsoft.Office.Interop.Word;
using ABDoc = SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Office.Word.V2007
{
    public class BookmarkWrapper : ABDoc.IBookmarkWrapper
    {
        private MSWord.Bookmark _bm;

        /// <summary>
        /// Rejects null so Name and Bookmark never need their own checks.
        /// </summary>
        public BookmarkWrapper(MSWord.Bookmark bm)
        {
            if (bm == null)
                throw new ArgumentNullException("bm");

            _bm = bm;
        }

        public MSWord.Bookmark Bookmark { get { return _bm; } }
        #region IBookmarkWrapper Members

        public string Name { get { return _bm.Name; } }

        #endregion
    }
}
