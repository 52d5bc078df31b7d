/*
 * Wraps a Word Range behind IRangeWrapper and hands out words, comments, bookmarks, tables,
 * paragraphs and paragraph format as their own wrappers. Index arguments are zero-based and are
 * shifted by one for Word's one-based collections. The word, bookmark and table counts return 0
 * when their collection is null. CellCount also returns 0 when reading the cells throws.
 */
using SelraNia.Document.Common.Interfaces.Host;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2007
{
	public class RangeWrapper : IRangeWrapper
	{
		private readonly Microsoft.Office.Interop.Word.Range _range;

		public RangeWrapper(Microsoft.Office.Interop.Word.Range range)
		{
			if (range == null)
			{
				throw new System.ArgumentNullException("range");
			}

			this._range = range;
		}

		public Range Range
		{
			get { return this._range; }
		}

		#region IRangeWrapper Members

		public int Start
		{
			get
			{
                return this._range.Start;
			}
		}

		public int End
		{
			get
			{
				return this._range.End;
			}
		}

		public string Text
		{
			get
			{
				return this._range.Text;
			}
		}

		public int WordCount
		{
			get
			{
                if (this._range.Words != null)
                {
                    return this._range.Words.Count;
                }
                return 0;
			}
		}

		public int BookmarkCount
		{
			get
			{
                if (this._range.Bookmarks != null)
                {
                    return this._range.Bookmarks.Count;
                }
                return 0;
			}
		}

		public int TableCount
		{
			get
			{
                if (this._range.Tables != null)
                {
                    return this._range.Tables.Count;
                }
                return 0;
			}
		}

		/// <summary>
		/// Reading Cells can throw for ranges Word cannot give cells for; any exception is treated
		/// as zero cells.
		/// </summary>
		public int CellCount
		{
			get
			{
                Cells cells;

                try
                {
                    cells = this._range.Cells;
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
			// Index 0 maps to Words[1], the first word; the returned wrapper covers just that
			// word.
			return new RangeWrapper(this._range.Words[index + 1]);
		}

		public IParagraphWrapper AddParagraph(IRangeWrapper range)
		{
			// The argument must be a RangeWrapper; any other IRangeWrapper makes this cast throw
			// InvalidCastException.
			object rangeNC = ((RangeWrapper) range).Range;
			return new ParagraphWrapper(this._range.Paragraphs.Add(ref rangeNC));
		}

		public int GetCommentCount()
		{
			return this._range.Comments.Count;
		}

		public ICommentWrapper GetComment(int index)
		{
			// Zero-based like the other getters: index 0 reads Comments[1].
			return new CommentWrapper(this._range.Comments[index + 1]);
		}

		public ICommentWrapper AddComment(IRangeWrapper target, string text)
		{
			object textNC = (object) text;
			// The target must also be a RangeWrapper. The text is boxed into an object because
			// Word takes it by ref.
			return new CommentWrapper(this._range.Comments.Add(((RangeWrapper) target).Range, ref textNC));
		}

		public IBookmarkWrapper GetBookmark(int index)
		{
			return new BookmarkWrapper(this._range.Bookmarks[index + 1]);
		}

		public ITableWrapper GetTable(int index)
		{
			return new TableWrapper(this._range.Tables[index + 1]);
		}

        public IParagraphFormatWrapper GetParagraphFormat()
        {
            return new ParagraphFormatWrapper( _range.ParagraphFormat);
        }
	    #endregion
	}
}
