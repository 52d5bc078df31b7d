/*
 * Adapts a Word Variable to IDocumentVariable. Name, Value and Delete go straight to the COM
 * object, so setting Value or calling Delete changes the document's variables immediately.
 */
using WordApp = Microsoft.Office.Interop.Word;
using SelraNia.Common;
using SelraNia.Common.Meeting;

namespace SelraNia.Document.Office.Word.V2003.Variables
{
    public class DocumentVariable : IDocumentVariable
    {
        private WordApp.Variable m_variable;

        #region IDocumentVariable Members

        public string Name
        {
            get { return m_variable.Name; }
        }

        public string Value
        {
            get { return m_variable.Value;}
            set { m_variable.Value = value; }
        }

        #endregion


        public DocumentVariable(WordApp.Variable variable)
        {
            m_variable = variable;
        }

        public void Delete()
        {
            m_variable.Delete();
        }
    }
}
