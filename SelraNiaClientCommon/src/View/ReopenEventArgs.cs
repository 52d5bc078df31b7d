/*
 * Event data for a reopen request, mirroring the forward case: an array of TaskReopen entries plus
 * optional progress-notifier details, both replaceable by handlers.
 */
using System;
using System.Diagnostics;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.View
{
	/// <summary>
	/// <see cref="EventArgs"/> provides data for <see cref="SelraNia.Client.View.IContentView.Reopen"/>.
	/// </summary>
	public class ReopenEventArgs: EventArgs
	{
		/// <summary>
		/// The <see cref="TaskReopen[]"/> object passed as a parameter of the <see cref="SelraNia.Client.View.IContentView.Reopen"/> method.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private TaskReopen[] reopenParams;

        /// <summary>
        /// Has no DebuggerBrowsable attribute; the hiding is on the ProgressDetails property, so
        /// debugger views list this field but not the property.
        /// </summary>
        private SelraNia.Common.SoapExtension.ProgressNotifierDetails progressNotifierDetails;

		public TaskReopen[] ReopenParams
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get{return reopenParams;}
			[System.Diagnostics.DebuggerNonUserCode()]
			set{reopenParams=value;}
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
        public ReopenEventArgs(TaskReopen[] reopenParams)
            : this(reopenParams, null)
		{
		}

        /// <summary>
        /// The array is stored without a copy or a null check.
        /// </summary>
        public ReopenEventArgs(TaskReopen[] reopenParams, SelraNia.Common.SoapExtension.ProgressNotifierDetails progressNotifierDetails)
            : base()
        {
            this.reopenParams = reopenParams;
            this.progressNotifierDetails = progressNotifierDetails;
        }
	}
}
