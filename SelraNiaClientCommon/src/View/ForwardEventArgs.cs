/*
 * Event data for a forward request: an array of TaskForward entries and optional progress-notifier
 * details, both replaceable by handlers.
 */
using System;
using System.Diagnostics;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// <see cref="EventArgs"/> provides data for <see cref="SelraNia.Client.View.IContentView.Forward"/>.
    /// </summary>
    public class ForwardEventArgs : EventArgs
    {
        /// <summary>
        /// The <see cref="TaskForward[]"/> object passed as a parameter of the <see cref="SelraNia.Client.View.IContentView.Forward"/> method.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TaskForward[] forwardParams;

        /// <summary>
        /// Unlike forwardParams this field has no DebuggerBrowsable attribute; the attribute sits
        /// on the ProgressDetails property, so debugger views show this field but not the property.
        /// </summary>
        private SelraNia.Common.SoapExtension.ProgressNotifierDetails progressNotifierDetails;

        public TaskForward[] ForwardParams
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return forwardParams; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { forwardParams = value; }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public SelraNia.Common.SoapExtension.ProgressNotifierDetails ProgressDetails
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return progressNotifierDetails; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { progressNotifierDetails = value; }
        }

        /// <summary>
        /// Chains to the two-argument constructor with null progress details, so ProgressDetails
        /// must be checked for null.
        /// </summary>
        public ForwardEventArgs(TaskForward[] forwardParams)
            : this(forwardParams, null)
		{
		}

        /// <summary>
        /// Neither argument is checked, so a null array reaches handlers as null.
        /// </summary>
        public ForwardEventArgs(TaskForward[] forwardParams, SelraNia.Common.SoapExtension.ProgressNotifierDetails progressNotifierDetails)
            : base()
        {
            this.forwardParams = forwardParams;
            this.progressNotifierDetails = progressNotifierDetails;
        }
    }

}
