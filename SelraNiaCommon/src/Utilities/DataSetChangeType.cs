namespace SelraNia.Common.Utilities {
	/// <summary>
	/// Kind of change DataSetChangeListener reports.
	/// </summary>
	public enum DataSetChangeType {
		Other,
		RowAdded,
		RowModified,
		RowCommitted,
		RowDeleted,
		TableCleared
	}

	/// <summary>
	/// Handles DataSetChangeListener.Changed.
	/// </summary>
	public delegate void DataSetChangeEventHandler(object sender, DataSetChangeEventArgs e);
}
