using System;
using SelraNia.Common.SoapExtension;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents the tasks entity form view.
    /// </summary>
    public interface IEntityFormView : IEntityView
    {
        /// <summary>
        /// Raised only after a save-and-close succeeds, and carries the recurrent task result.
        /// </summary>
        event CDocSaveAndCloseHandler SaveAndCloseEndedSuccessfully;
    }

    /// <summary>
    /// Represents the information passed to presenter when SaveAndClose endes.
    /// </summary>
    public class CDocSaveAndCloseEventArgs : EventArgs<RecurrentTaskResult>
    {
        public CDocSaveAndCloseEventArgs(RecurrentTaskResult result) : base(result) { }
    }

    /// <summary>
    /// Defines the method that will be called on SaveAndClose end.
    /// </summary>
    /// <param name="sender">The <see cref="SelraNia.Client.Common.View.IEntityFormView"/> object that is issuing the event.</param>
    /// <param name="args">The contenr <see cref="SelraNia.Common.SoapExtension.RecurrentTaskResult"/>.</param>
    public delegate void CDocSaveAndCloseHandler(object sender, EventArgs<RecurrentTaskResult> args);

}
