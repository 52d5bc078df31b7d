/*
 * Wraps a Word Paragraph COM object behind IParagraphWrapper. The constructor rejects null, and
 * Range builds a new RangeWrapper over the paragraph's range on every access.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;
using WordApp = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2003
{
	public class ParagraphWrapper : IParagraphWrapper
	{
		private WordApp.Paragraph _paragraph = null;

		public ParagraphWrapper(WordApp.Paragraph paragraph)
		{
			if (paragraph == null)
			{
				throw new ArgumentNullException("paragraph");
			}
			_paragraph = paragraph;
		}

		public WordApp.Paragraph Paragraph
		{
			get { return _paragraph; }
		}

		public IRangeWrapper Range
		{
			get { return new RangeWrapper(_paragraph.Range); }
		}
	}
}
