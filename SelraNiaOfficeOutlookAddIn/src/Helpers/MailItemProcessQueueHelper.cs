using System;

namespace SelraNia.Office.OutlookAddIn.Helpers
{
    /// <summary>
    /// Helpers for the handlers that run on the mail item processing queue.
    /// </summary>
    internal static class MailItemProcessQueueHelper
    {
        /// <summary>
        /// A queued request carries its arguments as an object array. They are valid when there are
        /// exactly as many as expected and each one is an instance of the expected type; a null
        /// argument is valid only for a reference type.
        /// </summary>
        internal static bool ArgsValidation(object[] args, params Type[] types)
        {
            if (args == null || types == null || args.Length != types.Length)
            {
                return false;
            }

            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == null)
                {
                    if (types[i].IsValueType)
                    {
                        return false;
                    }
                }
                else if (!types[i].IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
