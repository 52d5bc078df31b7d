/*
 * Event data that passes a DocumentPublishEventHandler callback to whoever handles a publish
 * command. The callback is fixed at construction.
 */
using System;

namespace SelraNia.Client.Common.View.QADE
{
    public class PublishCommandEventArgs : EventArgs
    {
        private DocumentPublishEventHandler _callback;

        public DocumentPublishEventHandler Callback
        {
            get { return _callback; }
        }

        public PublishCommandEventArgs(DocumentPublishEventHandler callback)
        {
            _callback = callback;
        }
    }
}
