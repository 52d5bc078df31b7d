/*
 * Shows per-user statuses in an editable grid. Bind hands the data source to the grid and builds
 * the columns from it. It then captions the User Name, User Status and Status Date columns from
 * resources, and each ResponseField-marked column from its DataTable caption. It also turns User
 * Status into a drop-down of translated StatusEnum values.
 */
using SelraNia.Client.UI.CommonControls;
using SelraNia.Shared.Resources;
using System.Data;
using SelraNia.Common.Types;
using Enums = SelraNia.Shared.Resources.Enums;

namespace SelraNia.Client.UI.Documents.UserControls
{

	public class UserStatusPanel : BaseTabularDocPanel
	{
		private ABJanusGrid m_userGrid;

		# region Designer YourUserControl Logic

		#region Constructor, Clean up
		public UserStatusPanel()
		{
			InitializeComponent();
            // Hands the grid to the base panel as its GridControl.
            GridControl = m_userGrid;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((components != null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserStatusPanel));
			m_userGrid = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
			((System.ComponentModel.ISupportInitialize)(m_userGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// m_userGrid
			// 
			resources.ApplyResources(this.m_userGrid, "m_userGrid");
			this.m_userGrid.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
			this.m_userGrid.ColumnAutoResize = true;
			this.m_userGrid.GroupByBoxVisible = false;
			this.m_userGrid.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
			this.m_userGrid.Name = "m_userGrid";
			this.m_userGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
			// 
			// UserStatusPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.m_userGrid);
			this.Name = "UserStatusPanel";
			((System.ComponentModel.ISupportInitialize)(this.m_userGrid)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#endregion

		public override void Bind(object dataSource)
		{
			m_userGrid.DataSource = dataSource;
			// Must run before the caption and value-list steps, since it creates the columns they
			// look up by name.
			m_userGrid.RetrieveStructure();
            
			applyColumnsCaptions();
			// A source that is not a DataTable becomes null here, and the loop in
			// applyResponseFieldsColumnsCaptions then throws NullReferenceException.
			applyResponseFieldsColumnsCaptions(m_userGrid.DataSource as DataTable);
			m_userGrid.RootTable.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.True;
			m_userGrid.RootTable.Columns["User Status"].HasValueList = true;
            // The cell stores each translation's Key and shows its Value.
            m_userGrid.RootTable.Columns["User Status"].ValueList.PopulateValueList(ResourceHelper.GetEnumTranslations<StatusEnum>(Enums.StatusEnum.ResourceManager), "Key", "Value");
			
            m_userGrid.Refresh();
		}

		private void applyResponseFieldsColumnsCaptions(DataTable table)
		{
			foreach (DataColumn tableColumn in table.Columns)
			{
				if (tableColumn.ExtendedProperties.Contains("ResponseField"))
				{
					m_userGrid.RootTable.Columns[tableColumn.ColumnName].Caption = tableColumn.Caption;
				}
			}
		}

		private void applyColumnsCaptions()
		{
            m_userGrid.RootTable.Columns["User Name"].Caption = Captions.ResponseFieldsColumnUserName;
            m_userGrid.RootTable.Columns["User Status"].Caption = Captions.ResponseFieldsColumnUserStatus;
            m_userGrid.RootTable.Columns["Status Date"].Caption = Captions.ResponseFieldsColumnStatusDate;
		}
	}
}
