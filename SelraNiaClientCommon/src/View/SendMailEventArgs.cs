using System;
using System.Diagnostics;

using SelraNia.Client.Common.Interfaces.Managers;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// <see cref="EventArgs"/> provides data for <see cref="SelraNia.Client.View.IContentView.Send"/>.
    /// </summary>
    public class SendMailEventArgs : EventArgs
    {
        /// <summary>
        /// The <see cref="MailDistribution"/> colection object passed as a parameter of the <see cref="SelraNia.Client.View.IContentView.Send"/> method.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private MailDistribution distribution;

        /// <summary>
        /// A handler can replace the distribution before the send goes ahead, since the setter is
        /// public.
        /// </summary>
        public MailDistribution Distribution
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return distribution; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { distribution = value; }
        }

        public SendMailEventArgs(MailDistribution distribution) { this.distribution = distribution; }
    }
}
