/*
 * Exception type for a help configuration file that lacks an expected node or attribute, or a
 * required setting that is empty.
 */
using System;

namespace SelraNia.Client.UI.Help
{
    public class InvalidHelpConfigurationException : ApplicationException
    {
        public InvalidHelpConfigurationException(string message, Exception inner)
            : base(message, inner)
        {
        }
        public InvalidHelpConfigurationException(string message) : base (message) { }

        public InvalidHelpConfigurationException() { }
    }
}
