using System;
using SelraNia.Document.Common.Interfaces.Host;
using WordApp = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2003
{
	/// <summary>
	/// Wraps a Word comment; author, initials and tip visibility read and write straight through.
	/// </summary>
	public class CommentWrapper : ICommentWrapper
	{
		private WordApp.Comment _comment = null;

		public CommentWrapper(WordApp.Comment comment)
		{
			if (comment == null)
			{
				throw new ArgumentNullException("comment");
			}
			_comment = comment;
		}

		public WordApp.Comment Comment
		{
			get { return _comment; }
		}

		public String Author
		{
			get { return _comment.Author; }
			set { _comment.Author = value; }
		}

		public bool ShowTip
		{
			get { return _comment.ShowTip; }
			set { _comment.ShowTip = value; }
		}

		public String Initial
		{
			get { return _comment.Initial; }
			set { _comment.Initial = value; }
		}

		public IRangeWrapper GetRange()
		{
			return new RangeWrapper(_comment.Range);
		}

		public void Delete()
		{
			_comment.Delete();
		}
	}
}
