using System;
using SelraNia.Document.Common.Interfaces.Host;
using WordApp = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2003
{
	/// <summary>
	/// Exposes a Word bookmark through the host interface; the bookmark is required.
	/// </summary>
	public class BookmarkWrapper : IBookmarkWrapper
	{
		private WordApp.Bookmark _bookmark = null;

		public BookmarkWrapper(WordApp.Bookmark bookmark)
		{
			if (bookmark == null)
			{
				throw new ArgumentNullException("bookmark");
			}
			_bookmark = bookmark;
		}

		public WordApp.Bookmark Bookmark
		{
			get { return _bookmark; }
		}

		public String Name
		{
			get { return _bookmark.Name; }
		}
	}
}
