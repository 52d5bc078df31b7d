/*
 * Describes a command-bar based UI. It keeps the OfficeAppCapabilities passed in and an initially
 * empty dictionary of command bars keyed by name, and returns null for both the backstage and the
 * XML.
 */
using System.Collections.Generic;
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.Toolbar
{
    public class ToolbarUIExtension : IUIExtension
    {
        public ToolbarUIExtension(OfficeAppCapabilities oac)
        {
            AppCapabilities = oac;
            CommandBars = new Dictionary<string, ICommandBar>();
        }

        public IDictionary<string, ICommandBar> CommandBars { get; private set; }

        public IBackstage Backstage { get { return null; } }

        public OfficeAppCapabilities AppCapabilities { get; private set; }

        public string GetXml()
        {
            return null;
        }
    
    }
}
