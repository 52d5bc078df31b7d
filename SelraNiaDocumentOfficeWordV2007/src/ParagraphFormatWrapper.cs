/*
 * Wraps a non-null Word ParagraphFormat behind IParagraphFormatWrapper; only its reading direction
 * is exposed.
 */
using SelraNia.Document.Common.Interfaces.Host;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2007
{
    public class ParagraphFormatWrapper : IParagraphFormatWrapper
    {
        private readonly ParagraphFormat _pf;

        public ParagraphFormatWrapper(ParagraphFormat pf)
        {
            if (pf == null)
            {
                throw new System.ArgumentNullException("pf");
            }

            this._pf = pf;
        }

        #region IParagraphFormatWrapper Members

        public bool IsRightToLeft
        {
            get
            {
                // Only an explicit right-to-left reading order counts; left-to-right and any other
                // value give false.
                return this._pf.ReadingOrder == WdReadingOrder.wdReadingOrderRtl;
            }
        }

        #endregion
    }
}
