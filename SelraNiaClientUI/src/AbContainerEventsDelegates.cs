using System;

namespace SelraNia.Client.UI
{
    /// <summary>
    /// Delegate to SortOrderChanged
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void SortEventHandler(object sender, SortChangeEventArgs e);

    /// <summary>
    /// Delgate to the ReminderChangedEvent.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void ReminderChangedEventHandler(object sender, ReminderChangedEvent e);

    /// <summary>
    /// This handler name mentions duration, but it takes due-date-changed event args.
    /// </summary>
    public delegate void TaskDetailPanelDurationChangedEventArgsHandler(object sender,TaskDetailPanelDueDateChangedEventArgs e);
    public delegate void TaskDetailInfoPaneChangedEventHandler(object sender,TaskDetailInfoPaneChangedEventArgs e);

    /// <summary>
    /// Delegate to the resolve user event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void ResolveUserEventHandler(object sender, ResolveUserEventArgs e);

    public delegate void DetailInfoPaneChangedEventHandler(object sender, DetailInfoPaneChangedEventArgs e);
    public delegate void ReminderChangedEventArgsHandler(object sender, ReminderChangedEventArgs e);

	public delegate void CreateFieldEventHandler(object sender, CreateFieldEventArgs e);
	public delegate void CreateDocEventHandler(object sender, CreateDocumentEventArgs e);

	/// <summary>
	/// A generic handler shape for any EventArgs type, with the same sender-plus-args layout as the
	/// handlers above.
	/// </summary>
	public delegate void GenericDelegate<T>(object sender, T e) where T: EventArgs;

}
