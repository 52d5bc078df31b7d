using System;
using System.Windows.Forms;

using SelraNia.Common.Types;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// This class holds options for the view about allowing/disallowing actions as navigating to the next or previous item, toggling formats or opening in Outlook.
    /// Also holds a delegate which copies the description
    /// </summary>
    public class EntityViewOptions
    {
        /// <summary>
        /// Navigation, formats and open-in-Outlook are allowed by default.
        /// AlwaysSaveBeforeDuplicate defaults to false, and DescriptionCopyDelegate is null until
        /// assigned.
        /// </summary>
        public bool AllowNextItem = true;
        public bool AllowPreviousItem = true;
        public bool AllowFormats = true;
        public bool AllowOpenInOutlook = true;
        public bool AlwaysSaveBeforeDuplicate;
        public MethodInvoker DescriptionCopyDelegate;

        public Int64 DocumentAttachmentSize;
        public SelraNia.Common.Types.FlowType ParentItemFlowType;
    }
}
