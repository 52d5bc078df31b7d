/*
 * Wraps a Word Selection, forwarding TypeParagraph, TypeBackspace and TypeText directly to it, so
 * edits happen at the current cursor or selection. The constructor rejects null.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;
using WordApp = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2003
{
	public class SelectionWrapper : ISelectionWrapper
	{
		private WordApp.Selection _selection = null;

		public SelectionWrapper(WordApp.Selection s)
		{
			if (s == null)
			{
				throw new ArgumentNullException("s");
			}
			_selection = s;
		}

		public WordApp.Selection Selection
		{
			get
			{
				return _selection;
			}
		}

        public void TypeParagraph()
        {
            _selection.TypeParagraph();
        }

        public void TypeBackspace()
        {
            _selection.TypeBackspace();
        }

        public void TypeText(String text)
        {
            _selection.TypeText(text);
        }
	}
}
