namespace SelraNia.Document.Office.Word.V2007.Variables
{
    public partial class VariableReaderWriter
    {
        /// <summary>
        /// Gets a variable by name; Word throws when the document has no variable of that name.
        /// </summary>
        private Microsoft.Office.Interop.Word.Variable GetVariable(string name)
        {
            object index = name;
            return GetVariablesWithRetry().Item(ref index);
        }
    }
}
