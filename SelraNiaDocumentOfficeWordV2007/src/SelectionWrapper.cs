/*
 * Forwards typing commands to a non-null Word Selection: a new paragraph, a backspace or inserted
 * text at the current selection. The native Selection stays available to callers.
 */
using SelraNia.Document.Common.Interfaces.Host;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2007
{
    public class SelectionWrapper : ISelectionWrapper
    {
        private Selection _selection;

        public SelectionWrapper(Selection s)
        {
            if (s == null)
            {
                throw new System.ArgumentNullException("s");
            }

            this._selection = s;
        }

        #region ISelectionWrapper Members

        public Selection Selection
        {
            get { return this._selection; }
        }
        public void TypeParagraph() 
        {
            this._selection.TypeParagraph();
        }

        public void TypeBackspace()
        {
            this._selection.TypeBackspace();
        }

        public void TypeText(string text)
        {
            // The text goes to Word unchanged; how existing selected text is treated follows
            // Word's own typing behaviour.
            this._selection.TypeText(text);
        }

        #endregion
    }
}
