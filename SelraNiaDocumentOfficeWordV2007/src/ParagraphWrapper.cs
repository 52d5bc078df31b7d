/*
 * Wraps a non-null Word Paragraph, keeps the native object available, and exposes the paragraph's
 * range through the shared range wrapper.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2007
{
    public class ParagraphWrapper : IParagraphWrapper
    {
        #region Fields
        private Paragraph _paragraph = null;
        #endregion

        #region Constructors
        
        public ParagraphWrapper(Paragraph paragraph)
        {
            if (paragraph == null)
            {
                throw new ArgumentNullException("paragraph");
            }

            _paragraph = paragraph;
        }

        #endregion

        #region Properties
        public Paragraph Paragraph
        {
            get { return _paragraph; }
        }

        public IRangeWrapper Range
        {
            // Each read builds a new RangeWrapper, so two reads return distinct wrapper objects
            // over the paragraph's range.
            get { return new RangeWrapper( _paragraph.Range); }
        }
        #endregion
    }
}
