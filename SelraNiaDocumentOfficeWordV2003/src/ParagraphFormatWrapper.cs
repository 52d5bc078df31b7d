using System;
using SelraNia.Document.Common.Interfaces.Host;
using WordApp = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2003
{
	/// <summary>
	/// Read-only view of a Word paragraph format; only an explicit right-to-left reading order
	/// counts as right to left.
	/// </summary>
	public class ParagraphFormatWrapper : IParagraphFormatWrapper
	{
		private WordApp.ParagraphFormat _format = null;

		public ParagraphFormatWrapper(WordApp.ParagraphFormat format)
		{
			if (format == null)
			{
				throw new ArgumentNullException("format");
			}
			_format = format;
		}

		public bool IsRightToLeft
		{
			get { return _format.ReadingOrder == WordApp.WdReadingOrder.wdReadingOrderRtl; }
		}
	}
}
