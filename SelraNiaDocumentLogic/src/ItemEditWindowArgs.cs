using System;
using SelraNia.Common.Meeting;
using SelraNia.Document.Common;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Client.Common.View;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Provides data for the <see cref="DocumentLogic.ItemEditWindowClosed"/> event.
    /// </summary>
    public class ItemEditWindowArgs : EventArgs
    {
        private ItemEditWindow _iw;
        private bool _cancel;

        /// <summary>
        /// Instantiate the <see cref="ItemEditWindowArgs"/> class.
        /// </summary>
        /// <param name="iw">Specifies item edit window properties.</param>
        public ItemEditWindowArgs(ItemEditWindow iw)
        {
            _iw = iw;
        }

        /// <summary>
        /// Returns the instance of the item edit window just closed.
        /// </summary>
        public ItemEditWindow Window
        {
            get { return _iw; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether canceling the item editor.
        /// </summary>
        public bool Cancel
        {
            // Handlers set this to cancel the item editor.
            get { return _cancel; }
            set { _cancel = value; }
        }
    }
}
