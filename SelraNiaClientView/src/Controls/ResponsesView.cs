using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Janus.Windows.GridEX;
using System.Data;
using System.Diagnostics;
using SelraNia.Client.Common.View;
using Enums = SelraNia.Shared.Resources.Enums;


namespace SelraNia.Client.View.Controls
{
	/// <summary>
	/// Grid of one row per principal: column 0 is the principal's name, column 1 the reviewer
	/// status, and columns 2 onward are the template's response fields in sorted order.
	/// </summary>
	public class ResponsesView : BaseResponsesView
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<CustomFieldsIDsIndex> fieldsIndexesList;
		private int numOfColumns;
		private DataTable customFieldsTable;
		private bool hasLongTextFields;
		private System.ComponentModel.IContainer components;
		private Janus.Windows.GridEX.GridEX gridEX1;
		public ResponsesView()
			: base()
		{
			InitializeComponent();
		}

		#region Data binding

		public override void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
		{
			base.DataBind(userID, data, template);
			//dataBind is called once in execution so the creating of grid columns and setting of 
			//DataSource will be optimized - done one time only.
			if (data.PrimaryDoc.DocID > 0)
			{
				//Performance logger
				LoggingTimer logTimer = new LoggingTimer();

				// Columns must exist before SetDataSource builds rows, because the row width comes
				// from customFieldsTable's column count.
				CreateGridColumns();
				// Templates with no response fields leave the grid without columns or a data
				// source.
				if (numOfColumns > 0)
				{
					//Performance logger
					LoggingTimer logTimer1 = new LoggingTimer();

					SetDataSource();
				}
			}
		}
		
		public override void UndoDataBind()
		{
			base.UndoDataBind();
			// Only the grid source is detached. The columns are rebuilt on the next DataBind by
			// ResetGridSettings.
			this.gridEX1.DataSource = null;
		}

		private void CreateGridColumns()
		{
			//Performance logger
			LoggingTimer logTimer = new LoggingTimer();
			//conditinal statement resolves the review role problem.
			ResetGridSettings();
			//Get the number of custom fields
			numOfColumns = CreateIndexesListAndGetCustomFieldsNumber();
			//There are no custom fields in the template
			if (numOfColumns < 1)
			{
				return;
			}

			//Create for each template custom field a column in the grid.
			//And create for eeach grid column a column in the customFields dataTable.
			#region Crerate additional classic columns
			//First Column - User Name
			this.gridEX1.RootTable.Columns.Add("", ColumnType.Text, EditType.NoEdit);
			this.gridEX1.RootTable.Columns[0].BoundMode = ColumnBoundMode.Bound;
			this.gridEX1.RootTable.Columns[0].Caption = Captions.User;

			//Second column - User Status
			this.gridEX1.RootTable.Columns.Add("", ColumnType.Text, EditType.NoEdit);
			this.gridEX1.RootTable.Columns[1].BoundMode = ColumnBoundMode.Bound;
			this.gridEX1.RootTable.Columns[1].Caption = Captions.UserStatus;

			//allow multi-line rows in order to enable longText
			if (hasLongTextFields)
			{
				this.gridEX1.RootTable.Columns[0].WordWrap = true;
				this.gridEX1.RootTable.Columns[0].MaxLines = 10;
				this.gridEX1.RootTable.Columns[0].MinLines = 5;

				this.gridEX1.RootTable.Columns[1].WordWrap = true;
				this.gridEX1.RootTable.Columns[1].MaxLines = 10;
				this.gridEX1.RootTable.Columns[1].MinLines = 5;
			}

			this.gridEX1.RootTable.Columns[0].DataMember = "Principal Name";
			this.gridEX1.RootTable.Columns[1].DataMember = "Principal Statuses";

			customFieldsTable.Columns.Add("Principal Name");
			customFieldsTable.Columns.Add("Principal Statuses");
			#endregion

			#region Create custom fields columns


			// Grid column i + 2 and the DataTable column with the same name (field name plus
			// FieldID) must stay in step, so that SetDataSource's positional rows land under the
			// right captions.
			for (int i = 0; i < numOfColumns; ++i)
			{
				//Add a column into the grid
				this.gridEX1.RootTable.Columns.Add(fieldsIndexesList[i].ColumnName + fieldsIndexesList[i].FieldID, Janus.Windows.GridEX.ColumnType.Text, Janus.Windows.GridEX.EditType.NoEdit);

				this.gridEX1.RootTable.Columns[i + 2].BoundMode = ColumnBoundMode.Bound;
				this.gridEX1.RootTable.Columns[i + 2].Caption = fieldsIndexesList[i].ColumnName;
				this.gridEX1.RootTable.Columns[i + 2].WordWrap = true;

				//Add a proper column into the customFields dataTable. Column name will be: column name + question fieldID.
				customFieldsTable.Columns.Add(fieldsIndexesList[i].ColumnName + fieldsIndexesList[i].FieldID);
			}
			#endregion
		}
		/// <summary>
		/// Clears the columns and swaps in a new DataTable, so a repeated bind does not add columns
		/// again alongside the old ones.
		/// </summary>
		private void ResetGridSettings()
		{
			//This is a fix for review role.
			if (this.gridEX1.RootTable.Columns.Count > 0)
			{
				this.gridEX1.RootTable.Columns.Clear();
			}
			if (customFieldsTable != null)
			{
				customFieldsTable.Clear();
			}

			customFieldsTable = new DataTable();
			gridEX1.DataSource = null;

			//This ensures that all columns will enter into the grid's client width.
			gridEX1.ColumnAutoResize = true;
		}
		/// <summary>
		/// Builds fieldsIndexesList, where each entry's Index is its grid position. For example,
		/// the third response field (j = 2) maps to column 4. Returns 0 when there is no document
		/// or template.
		/// </summary>
		private int CreateIndexesListAndGetCustomFieldsNumber()
		{
			if (m_data.PrimaryDoc.DocID < 0 || m_template == null)
				return 0;

			CTemplateDataset.FieldsRow[] responseFields = m_data.GetSortedListOfResponseFields(m_template);
			fieldsIndexesList = new List<CustomFieldsIDsIndex>();
			if (responseFields.Length != 0)
			{
				for (int j = 0; j < responseFields.Length; j++)
				{
					CustomFieldsIDsIndex fieldsIndexInGrid = new CustomFieldsIDsIndex(j + 2,
														responseFields[j].FieldID,
														responseFields[j].Name);
					fieldsIndexesList.Add(fieldsIndexInGrid);

					// hasLongTextFields is only ever set to true here and never reset, so once set
					// it also applies to later binds.
					if (responseFields[j].DataType == (int)FieldDataTypeEnum.TEXT)
					{
						hasLongTextFields = true;
					}
				}
			}
			return responseFields.Length;
		}
		/// <summary>
		/// Returns 0 for an unknown FieldID, so an unmatched value lands in column 0 and overwrites
		/// the user name.
		/// </summary>
		private int GetFieldIndexById(long fieldID)
		{
			int index = 0;
			if (fieldsIndexesList != null && fieldsIndexesList.Count > 0)
			{
				foreach (CustomFieldsIDsIndex indexItem in fieldsIndexesList)
				{
					if (indexItem.FieldID == fieldID)
					{
						index = indexItem.Index;
						break;
					}
				}
			}
			return index;
		}
		/// <summary>
		/// Assumes rows arrive grouped by PrincipalID. A principal whose rows are not contiguous
		/// gets more than one grid row.
		/// </summary>
		private void SetDataSource()
		{
			object[] values = null;
			//Clear data source
			gridEX1.DataSource = null;

			//We conside that the data in the dataSet's doc custom fields table is sorted by PrincipalID.  
			CDocDataSet.CustomFieldsRow[] respondFieldsRows = m_data.GetResponseFieldsSortedByPrincipalID(m_template);
			if (respondFieldsRows == null || respondFieldsRows.Length < 1)
				return;
			long currUserID = respondFieldsRows[0].PrincipalID;
			// The first principal's row is started before the loop. Each principal change in
			// HandleRespondFieldRow flushes the finished row, and the last row is flushed after
			// the loop.
			CreateRowForCurrentUser(respondFieldsRows[0], ref values);

			foreach (CDocDataSet.CustomFieldsRow respondFieldRow in respondFieldsRows)
			{
				HandleRespondFieldRow(ref values, ref currUserID, respondFieldRow);
			}
			customFieldsTable.Rows.Add(values);
			gridEX1.DataSource = customFieldsTable;
		}
		/// <summary>
		/// values and currUserID are passed by ref because a principal change replaces the row
		/// buffer and the current principal for the caller.
		/// </summary>
		private void HandleRespondFieldRow(ref object[] rowValues, ref long currUserID, CDocDataSet.CustomFieldsRow respondFieldRow)
		{
			//Check that we deal with new user. It means a new row in the grid has to be created.
			if (respondFieldRow.PrincipalID != currUserID)
			{
				currUserID = respondFieldRow.PrincipalID;
				customFieldsTable.Rows.Add(rowValues);
				CreateRowForCurrentUser(respondFieldRow, ref rowValues);
			}
			//A row for current user has been created already

			//Get field value by field type.
			string fieldValue = GetFieldValueByType(respondFieldRow);

			int index = 0;
			index = GetFieldIndexById(respondFieldRow.FieldID);
			rowValues[index] = fieldValue;
		}

		private void CreateRowForCurrentUser(CDocDataSet.CustomFieldsRow respondFieldRow, ref object[] rowValues)
		{
			string userName = string.Empty;
			string userStatus = string.Empty;
			// The buffer size follows the DataTable's column count (2 + number of fields). Fields
			// with no response for this principal stay null.
			rowValues = new object[this.customFieldsTable.Columns.Count];

			//Get the user name and if no user found it will return empty string.
			//User status - in event of manager review, manager may see more than one status of specific user.
			long principalID = respondFieldRow.PrincipalID;

			userName = GetUserName(respondFieldRow.PrincipalID);
			string filter = String.Format("{0}={1}", "PrincipalID", respondFieldRow.PrincipalID);

			// The Rights filter may match several rows. Only the first row with the recipient right
			// supplies the status, and the status stays empty if there is none.
			foreach (CDocDataSet.RightsRow rightRow in (CDocDataSet.RightsRow[])m_data.Rights.Select(filter))
			{
				if (rightRow.Right == (Int32)DocRightsEnum.RECIPIENT)
				{
					userStatus = Enums.StatusEnum.ResourceManager.GetString(((StatusEnum)rightRow.UserStatus).ToString());
					break;
				}
			}

			rowValues[0] = userName;
			rowValues[1] = userStatus;
		}

		//Sets the tooltip of each cell in a record row to the cell's text, limited to 100 characters.

		private void OnFormattingRow(RowLoadEventArgs e)
		{
			if (e.Row.RowType == RowType.Record)
			{
				foreach (GridEXCell cell in e.Row.Cells)
				{
					string plainTextTTValue = string.Empty;

					string[] lines = cell.Text.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
					StringBuilder sb = new StringBuilder();
					for (int i = 0; i < lines.Length; i++)
					{
						sb.Append(Environment.NewLine);

						sb.Append(lines[i]);
					}

					if (sb.ToString().Length > 100)
					{
						cell.ToolTipText = sb.ToString().Substring(0, 100);
					}
					else
					{
						cell.ToolTipText = sb.ToString();
					}
				}
			}
		}

		private void gridEX1_FormattingRow(object sender, RowLoadEventArgs e)
		{
			OnFormattingRow(e);
		}
		
		#endregion

		#region Printing

		internal void Print()
		{
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Janus.Windows.GridEX.GridEXLayout gridEX1_Layout_0 = new Janus.Windows.GridEX.GridEXLayout();
			this.gridEX1 = new Janus.Windows.GridEX.GridEX();
			((System.ComponentModel.ISupportInitialize)(this.gridEX1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridEX1
			// 
			this.gridEX1.ColumnAutoResize = true;
			this.gridEX1.ColumnAutoSizeMode = Janus.Windows.GridEX.ColumnAutoSizeMode.DisplayedCellsAndHeader;
			this.gridEX1.ColumnSetHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
			gridEX1_Layout_0.LayoutString = "<GridEXLayoutData><RootTable><GroupCondition /></RootTable></GridEXLayoutData>";
			this.gridEX1.DesignTimeLayout = gridEX1_Layout_0;
			this.gridEX1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridEX1.GroupByBoxVisible = false;
			this.gridEX1.Location = new System.Drawing.Point(0, 0);
			this.gridEX1.Name = "gridEX1";
			this.gridEX1.Size = new System.Drawing.Size(384, 270);
			this.gridEX1.TabIndex = 0;
			this.gridEX1.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
			this.gridEX1.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.gridEX1_FormattingRow);
			// 
			// ResponsesView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridEX1);
			this.Name = "ResponsesView";
			this.Size = new System.Drawing.Size(384, 270);
			((System.ComponentModel.ISupportInitialize)(this.gridEX1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}


	//helper class
	public class CustomFieldsIDsIndex
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int index;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long fieldID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string columnName;

		public int Index
		{
			[DebuggerNonUserCode]
			get { return index; }
			[DebuggerNonUserCode]
			set { index = value; }
		}

		public long FieldID
		{
			[DebuggerNonUserCode]
			get { return fieldID; }
			[DebuggerNonUserCode]
			set { fieldID = value; }
		}

		public string ColumnName
		{
			[DebuggerNonUserCode]
			get { return columnName; }
			[DebuggerNonUserCode]
			set { columnName = value; }
		}

		public CustomFieldsIDsIndex(int index, long fieldID, string columnName)
		{
			this.index = index;
			this.fieldID = fieldID;
			this.columnName = columnName;
		}
	}
}
