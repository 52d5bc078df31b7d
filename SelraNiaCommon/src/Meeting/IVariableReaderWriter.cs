/*
 * Lists document variables, adds one by name and value, and checks whether a name exists.
 */
using System.Collections.Generic;

namespace SelraNia.Common.Meeting
{
    public interface IVariableReaderWriter
    {
        IEnumerable<IDocumentVariable> Variables { get; }

        void AddVariable(string name, string value);

        bool VariableExists(string name);
    }
}
