/*
 * Carries the template ID and Word template name used when a sub-meeting is created. The debugger
 * attributes hide the backing fields from variable windows and let the debugger step over the
 * accessors.
 */
using System.Diagnostics;

namespace SelraNia.Client.UI.Documents.UserControls
{
	public class CreateSubMeetingArgs
	{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long templateID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string wordTemplateName;

        public long TemplateID
        {
            [DebuggerNonUserCode()]
            get { return templateID; }
            [DebuggerNonUserCode()]
            set { templateID = value; }
        }
        public string WordTemplateName
        {
            [DebuggerNonUserCode()]
            get { return wordTemplateName; }
            [DebuggerNonUserCode()]
            set { wordTemplateName = value; }
        }

        /// <summary>
        /// Leaves TemplateID at 0 and WordTemplateName null until the caller sets them.
        /// </summary>
        public CreateSubMeetingArgs()
        {

        }
    }
}
