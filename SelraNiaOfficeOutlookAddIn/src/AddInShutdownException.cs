/*
 * An ApplicationException raised for add-in shutdown; the parameterless constructor supplies a
 * fixed default message, and the others pass the message and inner exception to the base.
 */
using System;

namespace SelraNia.Office.OutlookAddIn
{
    internal class AddInShutdownException : ApplicationException
    {
        public AddInShutdownException(string message, Exception innerEx)
            : base(message, innerEx)
        {
        }

        public AddInShutdownException(string message)
            : base(message)
        {
        }

        public AddInShutdownException()
            : base("The add-in is shutting down")
        {
        }
    }
}
