/*
 * Funnels row and table events from every table of a DataSet into one Changed event that carries a
 * change kind, the table and the row. The constructor rejects null, keeps the DataSet and
 * subscribes the private handlers. Each handler maps its event to a DataSetChangeType and calls
 * OnChanged, which raises Changed only when someone is subscribed.
 */
using System.Data;

namespace SelraNia.Common.Utilities {
	[System.Serializable]
	public class DataSetChangeListener {
		private DataSet _ds;

		#region Constructor
		/// <summary>
		/// Create a new DataSetChangedListener by passing a reference to the DataSet to listen for changes.
		/// </summary>
		/// <param name="ds"></param>
		public DataSetChangeListener(DataSet ds) {
			if (ds == null) {
				throw new System.ArgumentNullException("ds");
			}

			this._ds = ds;
			AttachEvents();
		}
		#endregion

		#region Public Properties

		public DataSet DataSet {
			get {
				return _ds;
			}
		}

		#endregion

		#region Public events
		public event DataSetChangeEventHandler Changed;
		#endregion

		#region private methods
		private void AttachEvents() {
			// Only tables already in the DataSet at construction time are subscribed; tables added
			// later raise nothing here.
			foreach (DataTable table in _ds.Tables) {
				table.RowChanged += new DataRowChangeEventHandler(this.DataTable_RowChanged);
				table.RowDeleted += new DataRowChangeEventHandler(this.DataTable_RowDeleted);
				table.TableCleared += new DataTableClearEventHandler(this.DataTable_TableCleared);
			}
		}

		protected void OnChanged(DataSetChangeType changeType, DataTable table, DataRow row) {
			// With no subscribers the call does nothing.
			if (this.Changed != null) {
				this.Changed(this, new DataSetChangeEventArgs(changeType, table, row));
			}
		}
		#endregion

		#region Event handlers
		void DataTable_TableCleared(object sender, DataTableClearEventArgs e) {
			// A cleared table concerns no single row, so the row passed on is null.
			OnChanged(DataSetChangeType.TableCleared, e.Table, null);
		}

		void DataTable_RowDeleted(object sender, DataRowChangeEventArgs e) {
			OnChanged(DataSetChangeType.RowDeleted, e.Row.Table, e.Row);
		}

		void DataTable_RowChanged(object sender, DataRowChangeEventArgs e) {
			// Actions not listed below, such as Rollback or ChangeOriginal, are reported as Other.
			DataSetChangeType type = DataSetChangeType.Other;

			switch (e.Action) {
				case DataRowAction.Add :
					type = DataSetChangeType.RowAdded;
					break;
				case DataRowAction.Change :
					type = DataSetChangeType.RowModified;
					break;
				case DataRowAction.Commit :
					type = DataSetChangeType.RowCommitted;
					break;
			}
			OnChanged(type, e.Row.Table, e.Row);
		}
		#endregion

	}

	/// <summary>
	/// Helper class to pass arguments to the DataSetChangedHandler 
	/// </summary>
	public class DataSetChangeEventArgs : System.EventArgs {
		private DataSetChangeType _changeType;
		private DataTable _table;
		private DataRow _row;

		/// <summary>
		/// Immutable carrier: the values are set once here and only exposed through getters.
		/// </summary>
		public DataSetChangeEventArgs(DataSetChangeType changeType, DataTable table, DataRow row) {
			_changeType = changeType;
			_table = table;
			_row = row;
		}

		#region Public Members

		public DataSetChangeType ChangeType {
			get {
				return _changeType;
			}
		}

		public DataTable Table {
			get {
				return _table;
			}
		}

		public DataRow Row {
			get {
				return _row;
			}
		}

		#endregion

	}
}
