/*
 * Wraps a Word Range behind IRangeWrapper. Accessors take zero-based indexes and add one for
 * Word's one-based collections. Count properties return 0 when the collection is null. Arguments
 * typed as IRangeWrapper are cast to RangeWrapper to reach the underlying Range, so other
 * implementations cause an InvalidCastException.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;
using WordApp = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2003
{
	public class RangeWrapper : IRangeWrapper
	{
		private readonly WordApp.Range _range = null;

		public RangeWrapper(WordApp.Range range)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}
			_range = range;
		}

		public WordApp.Range Range
		{
			get
			{
				return _range;
			}
		}

		public int Start
		{
			get
			{
				return _range.Start;
			}
		}

		public int End
		{
			get
			{
				return _range.End;
			}
		}

		public String Text
		{
			get
			{
				return _range.Text;
			}
		}

		public int WordCount
		{
			get 
			{
				if (_range.Words != null)
				{
					return _range.Words.Count;
				}
				return 0;
			}
		}

		public int BookmarkCount
		{
			get
			{
				if (_range.Bookmarks != null)
				{
					return _range.Bookmarks.Count;
				}
				return 0; 
			}
		}

		public int TableCount
		{
			get
			{
                if (_range.Tables != null)
				{
                    return _range.Tables.Count;
				}
                return 0;
			}
		}

		public int CellCount
		{
			get
			{
				WordApp.Cells cells;
				try
				{
					// Any exception while reading Cells yields 0 instead of propagating.
					cells = _range.Cells;
				}
                catch (System.Exception)
				{
					return 0;
				}
				if (cells != null)
				{
					return cells.Count;
				}
                return 0;
			}
		}

		public IRangeWrapper GetWord(int index)
		{
			// Zero-based to one-based: GetWord(0) reads Words[1], the first word of the range.
			return new RangeWrapper(_range.Words[index + 1]);
		}

        public IParagraphWrapper AddParagraph(IRangeWrapper range)
        {
            Object o = ((RangeWrapper)range).Range;
            // Word's Paragraphs.Add inserts the new paragraph before the given range. The range is
            // boxed into an object because the parameter is passed by ref.
            return new ParagraphWrapper(_range.Paragraphs.Add(ref o));
        }


		public int GetCommentCount()
		{
			return _range.Comments.Count;
		}

		public ICommentWrapper GetComment(int index)
		{
			return new CommentWrapper(_range.Comments[index + 1]);
		}

		public ICommentWrapper AddComment(IRangeWrapper target, String text)
		{
			Object otext = text;
			// The text is boxed because Comments.Add takes it by ref. The comment is anchored at
			// the target range, not at this wrapper's range.
			return new CommentWrapper(_range.Comments.Add(((RangeWrapper)target).Range, ref otext));
		}

		public IBookmarkWrapper GetBookmark(int index)
		{
			return new BookmarkWrapper(_range.Bookmarks[index + 1]);
		}

		public ITableWrapper GetTable(int index)
		{
			return new TableWrapper(_range.Tables[index + 1]);
		}

        public IParagraphFormatWrapper GetParagraphFormat()
        {
            return new ParagraphFormatWrapper(_range.ParagraphFormat);
        }

    }
}
