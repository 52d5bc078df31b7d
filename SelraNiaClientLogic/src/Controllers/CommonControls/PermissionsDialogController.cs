/*
 * Base for dialogs that edit a principal-and-right table. The constructor has the subclass define
 * the source and working tables, then passes them to the PermissionsDialog with the column handles
 * and right descriptions. It also sets a row filter that hides the creator and the all-group
 * entry. Add and remove events from the dialog go to abstract subclass methods, after which the
 * display is refreshed; data changes may enable the OK button.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.UI;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.Logic.Controllers.CommonControls
{
	internal abstract class PermissionsDialogController : BaseController
	{
		#region Fields

		protected DataColumn colID;
		protected DataColumn colPrincipalID;
		protected DataColumn colPrincipalName;
		protected DataColumn colRight;
		protected DataSet dataSource;
		protected DataTable dataSourceTable;
		private PermissionsDialog permissionsDialog;
		protected DataTable tablePrincipals;
		private long dummyPrincipalID;

		#endregion

		#region Properties

		public DataTable RightTableValues
		{
			get { return dataSourceTable; }
		}

		/// <summary>
		/// Seeds from GeneralFactory.NextKey on first use, then returns the current value and
		/// decrements it, so each read yields a new id: a seed of 500 gives 500, then 499, then
		/// 498.
		/// </summary>
		protected long DummyPrincipalID
		{
			get
			{
				if (dummyPrincipalID == 0)
				{
					dummyPrincipalID = GeneralFactory.NextKey();
				}
				return dummyPrincipalID--;
			}
		}

		protected abstract Dictionary<object, string> RightsDescriptionList { get; }

		#endregion

		#region Constructors

		public PermissionsDialogController(long userID, PermissionsDialog permissionsDialog, DataSet dataSource)
			: base(userID, permissionsDialog)
		{
			this.dataSource = dataSource;
			this.permissionsDialog = permissionsDialog;
			// These abstract calls run before any subclass constructor body, so they must set the
			// column fields, dataSourceTable and tablePrincipals from dataSource alone; Init below
			// receives them.
			initDataSourceDefinition();
			initDataSourceTableDefinitionClone();

            permissionsDialog.Init(dataSourceTable, colPrincipalID, colRight, tablePrincipals, colID, colPrincipalName, RightsDescriptionList);
            permissionsDialog.RowFilter = getRowFilter();
		}
		#endregion

		#region IBaseController Members

		public override void Dispose()
		{
		}

		internal override bool Save()
		{
			return true;
		}

		#endregion

		#region Overrides of BaseController

		internal DialogResult ShowPermissions()
		{
			return ((PermissionsDialog) Form).ShowDialog();
		}

		protected override void RegisterEvents()
		{
			PermissionsDialog pd = Form as PermissionsDialog;
            pd.AddUser += form_AddUser;
            pd.RemoveUser += form_RemoveUser;
			pd.DataChanged += permissionsDialog_DataChanged;
		}

		#endregion

		#region Controller's events

		private void permissionsDialog_SelectionChanged(object sender, DataRowEventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// Enum keys are stored boxed as their Int32 values and other keys are kept as they are;
		/// for example, an enum key whose value is 3 becomes the int 3.
		/// </summary>
		protected Dictionary<object, string> ConvertToObjectStringDictionary<T>(Dictionary<T, string> dictionary)
		{
            Dictionary<object, string> newDictionary = new Dictionary<object, string>();
            
            foreach (KeyValuePair<T, string> pair in dictionary)
            {
                if (pair.Key is Enum)
			    {
                    newDictionary.Add(Convert.ToInt32(pair.Key), pair.Value);
			    }
                else
                {
                    newDictionary.Add(pair.Key, pair.Value);
                }
            }

            return newDictionary;
		}

        /// <summary>
        /// Builds a filter that hides the document's creator and the all-group entry; a creator of
        /// 42 gives '&lt;column&gt;&lt;&gt; 42 AND &lt;column&gt;&lt;&gt; ' followed by
        /// Group.AllGroupID. The creator comes from the first row of the report, search or template
        /// table, and any other data set leaves it at 0.
        /// </summary>
        private string getRowFilter()
        {
            string principalIDColumnName = permissionsDialog.GetPrincipalColumnName;

            string primaryRowFilter = principalIDColumnName + "<> [%CREATED_BY%] AND " + principalIDColumnName + "<> " + Group.AllGroupID;
            long createdBy = 0;

			if (dataSource is ReportDataSet)
            {
                createdBy = ((ReportDataSet)dataSource).ABReports[0].CreatedBy;
            }
			if (dataSource is CSearchDataSet)
			{
				createdBy = ((CSearchDataSet)dataSource).Search[0].CreatedBy;
			}
			if (dataSource is CTemplateDataset)
			{
				createdBy = ((CTemplateDataset)dataSource).Template[0].CreatedBy;
			}

            return primaryRowFilter.Replace("[%CREATED_BY%]", createdBy.ToString());
        }

		protected abstract void addNewPrincipalToDataSource(string userIDGAL, string principalName);
		protected abstract void initDataSourceDefinition();
		protected abstract void initDataSourceTableDefinitionClone();
		protected abstract void removeUser(DataRowEventArgs e);

		private void permissionsDialog_DataChanged(object sender, EventArgs e)
		{
            enableDisableOkButton();
        } 

		private void form_AddUser(object sender, EventArgs e)
		{
            ((PermissionsDialog)Form).UpdateData();
			// A null result adds nothing, but the display is still refreshed; each returned entry
			// must be a ResolvedGALEntry.
			List<IResolvable> result = UserResolverAgent.Instance.OpenGAL("Add User", null, false, false);

            if (result != null)
            {
                foreach (ResolvedGALEntry resolvedGalEntry in result)
                {
                    addNewPrincipalToDataSource(resolvedGalEntry.SMTPAddress, resolvedGalEntry.Name);
                }
            }
         
			permissionsDialog.RefreshDisplay();
		}

		private void form_RemoveUser(object sender, DataRowEventArgs e)
		{
			removeUser(e);
			permissionsDialog.RefreshDisplay();
		}

        /// <summary>
        /// Only template rights tables turn the button on; the button is never turned off here.
        /// </summary>
        private void enableDisableOkButton()
        {
            if (this.RightTableValues is CTemplateDataset.TemplateRightsDataTable)
            {
                permissionsDialog.OKButtonEnabled = true;
            }
        }
    }
}
