/*
 * Exception for action-table errors with a localized message; it derives from ExpectedException
 * and only passes its arguments to the base constructors.
 */
using System;
using SelraNia.Document.Common.Exceptions;

namespace SelraNia.Document.Logic.ActionTables
{
    public class ActionTableException : ExpectedException
    {
        public ActionTableException(string localizedMessage, Exception inner)
            : base(localizedMessage, inner)
        {
        }

        public ActionTableException(string localizedMessage)
            : base(localizedMessage)
        {
        }

        public ActionTableException()
            : base()
        {
        }
    }
}
