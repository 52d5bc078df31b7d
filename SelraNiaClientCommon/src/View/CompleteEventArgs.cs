/*
 * Event data for a completion step, carrying a plain response text, a rich response text and
 * optional progress-notifier details, all of which handlers may replace.
 */
using System;
using System.Management;

using SelraNia.Common.SoapExtension;

namespace SelraNia.Client.Common.View
{
    public class CompleteEventArgs : EventArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private String respondText;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private String richRespondText;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ProgressNotifierDetails progressNotifierDetails;

        public String RespondText
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return respondText; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { respondText = value; }
        }

        public String RichRespondText
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return richRespondText; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { richRespondText = value; }
        }

        /// <summary>
        /// The constructor leaves this null; it is only filled when a caller assigns it, so readers
        /// must allow for null.
        /// </summary>
        public ProgressNotifierDetails ProgressNotifier
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return progressNotifierDetails; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { progressNotifierDetails = value; }
        }

        /// <summary>
        /// Both texts are stored as given, with no null or empty checks.
        /// </summary>
        public CompleteEventArgs(String respondText, String richRespondText)
        {
            this.respondText = respondText;
            this.richRespondText = richRespondText;
        }
    }
}
