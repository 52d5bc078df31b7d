/*
 * Folder menu entry that uses its label as its identifier and starts with an empty dictionary of
 * child entries, plus a settable Editor string.
 */
using System.Collections.Generic;

namespace SelraNia.Common.MenuBuilder.Basic
{
    public class MenuFolder : MenuEntry, IMenuFolder
    {
        #region IMenuFolder Members

        public Dictionary<string, IMenuEntry> SubEntries { get; private set; }

        #endregion

        public string Editor { get; set; }

        public MenuFolder(string label) : base(label, label, MenuEntryType.Folder)
        {
            SubEntries = new Dictionary<string, IMenuEntry>();
        }
    }
}
