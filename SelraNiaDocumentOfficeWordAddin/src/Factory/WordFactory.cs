namespace SelraNia.Document.Office.Word.Factory
{
    using System;
    using System.Globalization;
    using SelraNia.Document.Common.Interfaces.Host;

    /// <summary>
    /// Creates the host extender that matches the version of the Word application the add-in runs in.
    /// </summary>
    public static class WordFactory
    {
        /// <summary>
        /// Word 2007 (version 12) and later get the ribbon extender (V2007). The CommandBar extender of
        /// earlier versions (V2003) is not part of this build, so they are refused.
        /// </summary>
        /// <param name="applicationObject">The Word Application object handed to the add-in.</param>
        public static IHostExtender GetWordExtender(object applicationObject)
        {
            Microsoft.Office.Interop.Word.Application application = applicationObject as Microsoft.Office.Interop.Word.Application;
            if (application == null)
            {
                throw new ArgumentException("The application object is not a Word application.", "applicationObject");
            }

            double version = double.Parse(application.Version, CultureInfo.InvariantCulture);
            if (version >= 12)
            {
                return new SelraNia.Document.Office.Word.V2007.HostExtender(applicationObject);
            }

            throw new NotSupportedException("Word " + application.Version + " is not supported.");
        }
    }
}
