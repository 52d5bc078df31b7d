using WordApp = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2003.Variables
{
    public partial class VariableReaderWriter
    {
        /// <summary>
        /// Gets a variable by name; Word throws when the document has no variable of that name.
        /// </summary>
        private WordApp.Variable GetVariable(string name)
        {
            object index = name;
            return this.GetVariablesWithRetry().Item(ref index);
        }
    }
}
