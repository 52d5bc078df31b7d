using System;

namespace SelraNia.Office.Common.CommandBar
{
    /// <summary>
    /// The host's own controls the add-in listens to.
    /// </summary>
    public enum BuiltInControls
    {
        SendAsAttachment
    }

    /// <summary>
    /// A click on a host control; setting CancelDefault stops the host's own action.
    /// </summary>
    public class BuiltInControlClickEventArgs : EventArgs
    {
        public BuiltInControlClickEventArgs(BuiltInControls control)
        {
            Control = control;
        }

        public BuiltInControls Control { get; private set; }

        public bool CancelDefault { get; set; }
    }

    /// <summary>
    /// Reports clicks on the host's own controls.
    /// </summary>
    public interface IBuiltInControlManager
    {
        event EventHandler<BuiltInControlClickEventArgs> BuiltInControlClick;
    }
}
