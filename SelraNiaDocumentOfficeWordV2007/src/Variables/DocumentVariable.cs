/*
 * Wraps a Word document Variable for the meeting interface, passing reads and writes of the value,
 * the name, and deletion straight through to Word.
 */
using w = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2007.Variables
{
    public class DocumentVariable : SelraNia.Common.Meeting.IDocumentVariable
    {
        w.Variable m_variable;

        public string Name
        {
            get { return m_variable.Name; }
        }

        public string Value
        {
            get
            {
                return m_variable.Value;
            }
            set
            {
                m_variable.Value = value;
            }
        }

        public DocumentVariable(w.Variable variable)
        {
            m_variable = variable;
        }

        public void Delete()
        {
            m_variable.Delete();
        }
    }
}
