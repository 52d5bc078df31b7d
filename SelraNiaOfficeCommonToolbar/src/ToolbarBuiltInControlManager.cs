/*
 * Turns clicks on a built-in Office button into this add-in's BuiltInControlClick event. The
 * constructor wraps the button and subscribes to it, and each click creates event args naming the
 * control. Those args go to the listeners, and their CancelDefault value is then passed back to
 * Office.
 */
namespace SelraNia.Office.Common.Toolbar
{
    using System;

    using SelraNia.Office.Common.CommandBar;

    using Microsoft.Office.Core;

    /// <summary>
    /// Manages the built-in Office toolbar controls that the add-in listens to.
    /// </summary>
    public partial class ToolbarBuiltInControlManager : IBuiltInControlManager
    {
        private const string CTL_SEND_AS_ATTACHMENT = "2188";
        
        private ToolbarBuiltInControl _sendAsAttachmentButton;
        public ToolbarBuiltInControl SendAsAttachmentButton
        {
            get
            {
                return _sendAsAttachmentButton;
            }
        }
        public event EventHandler<BuiltInControlClickEventArgs> BuiltInControlClick;
        /// <summary>
        /// Constructor.
        /// </summary>
        public ToolbarBuiltInControlManager(Microsoft.Office.Core.CommandBars applicationCommandBars)
        {
            Init(applicationCommandBars);
        }
        /// <summary>
        /// Finds the built-in controls the add-in listens to and handles their clicks.
        /// </summary>
        private void Init(Microsoft.Office.Core.CommandBars applicationCommandBars)
        {
            // If the built-in button cannot be found, the Click subscription on the next line has
            // no effect and BuiltInControlClick is never raised.
            _sendAsAttachmentButton = new ToolbarBuiltInControl(CTL_SEND_AS_ATTACHMENT, MsoControlType.msoControlButton, applicationCommandBars);
            _sendAsAttachmentButton.Click += SendAsAttachmentButton_Click;
        }
        private void OnBuiltInControlClick(BuiltInControlClickEventArgs args)
        {
            // With no subscribers nothing is raised, and the eventArgs created by the caller keep
            // whatever CancelDefault value they started with.
            if (BuiltInControlClick != null)
            {
                BuiltInControlClick(this, args);
            }
        }
        private void SendAsAttachmentButton_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            BuiltInControlClickEventArgs eventArgs = new BuiltInControlClickEventArgs(BuiltInControls.SendAsAttachment);
            OnBuiltInControlClick(eventArgs);
            // This runs after every listener has returned, so any listener that sets CancelDefault
            // on the args stops Office's own action for this button.
            CancelDefault = eventArgs.CancelDefault;
        }

    }
}
