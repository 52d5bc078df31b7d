/*
 * Event data carrying the IDs of newly pasted sub-items. The constructor keeps the caller's list
 * reference, so a null argument stays null and later changes to the list show through.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace SelraNia.Client.Common.View
{
    public class PasteEventArgs : EventArgs
    {
        [
         DebuggerBrowsable(DebuggerBrowsableState.Never),
         ]
        private List<long> newSubItemsIds;

        [DebuggerNonUserCode()]
        public List<Int64> SubItemsIds
        {
            get => newSubItemsIds;
            set => newSubItemsIds = value;
        }

        public PasteEventArgs(List<Int64> idsList)
        {
            newSubItemsIds = idsList;
        }
    }
}
