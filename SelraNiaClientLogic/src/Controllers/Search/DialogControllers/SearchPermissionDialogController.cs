/*
 * Gives the shared permissions dialog base controller the search-specific tables and rights. The
 * base class is expected to call initDataSourceDefinition to bind the Rights and Principals
 * columns, and initDataSourceTableDefinitionClone to build a working copy of the Rights table.
 * Adding and removing users then edits that copy and the Principals table.
 */
namespace SelraNia.Client.Logic.Controllers.Search.DialogControllers
{
    using SelraNia.Client.Logic.Controllers.CommonControls;
    using SelraNia.Client.UI;
    using SelraNia.Client.UI.CommonControls;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.Types;
    using SelraNia.Shared.Resources;
    using SelraNia.Shared.Resources.Enums;
    using System.Collections.Generic;
    using System.Data;
    using SelraNia.Common.Validation;

    internal class SearchPermissionDialogController : PermissionsDialogController
    {
        /// <summary>
        /// Maps each SearchAccessRight to its translated text and keys it as object so the base
        /// dialog can handle rights from any area alike.
        /// </summary>
        protected override Dictionary<object, string> RightsDescriptionList
        {
            get
            {
                Dictionary<SelraNia.Common.Types.SearchAccessRight, string> translations = ResourceHelper.GetEnumTranslations<SelraNia.Common.Types.SearchAccessRight>(SelraNia.Shared.Resources.Enums.SearchAccessRight.ResourceManager);
                // With None removed, the dialog offers no choice that grants nothing.
                translations.Remove(SelraNia.Common.Types.SearchAccessRight.None);
                return ConvertToObjectStringDictionary<SelraNia.Common.Types.SearchAccessRight>(translations);
            }
        }
 
        public SearchPermissionDialogController(long userID, PermissionsDialog permissionsDialog, CSearchDataSet dataSource)
			: base(userID, permissionsDialog, dataSource)
        {
        }

        private CSearchDataSet.RightsDataTable SearchRights
        {
            get
            {
                // dataSourceTable holds the clone built in initDataSourceTableDefinitionClone, so
                // rights edits go to that copy and not straight to dataSet.Rights.
                return dataSourceTable as CSearchDataSet.RightsDataTable;
            }
        }
        
        private CSearchDataSet.PrincipalsDataTable Principals
        {
            get
            {
                return tablePrincipals as CSearchDataSet.PrincipalsDataTable;
            }
        }

        protected override void addNewPrincipalToDataSource(string userIDGAL, string principalName)
        {
            bool principalDefined = false;

            // search the principal in the tablePrincipal
            DataView searchableDV = tablePrincipals.DefaultView;
            string fixedApostrophesUserIDGAL = EmailValidator.FixApostrophes(userIDGAL);
            // This filter stays set on tablePrincipals.DefaultView after the method returns.
            searchableDV.RowFilter = "email = '" + fixedApostrophesUserIDGAL + "'";
            long principalID;
            if (searchableDV.Count > 0)
            {
                principalDefined = true;
                // check if the principal has already been added to the permissions (security intervention)
                principalID = (long)(searchableDV[0])["PrincipalID"];
                // A principal already holding a rights row is left as is, so the same email never
                // gets a second entry.
                if (SearchRights.FindByPrincipalID(principalID) != null) // entry exists in dataSource, it is already part of the permission list
                {
                    return;
                }
            }
            else
            {
                // An email with no principal row gets DummyPrincipalID, and a principal row with
                // that ID is created below.
                principalID = DummyPrincipalID;
            }

            if (!principalDefined)
            {
                // create a new principal row
                CSearchDataSet.PrincipalsRow principalRow = Principals.NewPrincipalsRow();
                principalRow.PrincipalID = principalID;
                principalRow.PrincipalName = principalName;
                principalRow.Email = userIDGAL;
                Principals.AddPrincipalsRow(principalRow);
            }
            
            CSearchDataSet.RightsRow searchRow = SearchRights.NewRightsRow();
            searchRow.PrincipalID = principalID;
            // Every newly added principal starts with RegularUser.
            searchRow.Right = (int) SelraNia.Common.Types.SearchAccessRight.RegularUser;
            SearchRights.AddRightsRow(searchRow);
        }

   
        protected override void initDataSourceDefinition()
        {
            CSearchDataSet dataSet = dataSource as CSearchDataSet;
            colPrincipalID = dataSet.Rights.PrincipalIDColumn;
            colRight = dataSet.Rights.RightColumn;
            tablePrincipals = dataSet.Principals;
            colID = dataSet.Principals.PrincipalIDColumn;
            colPrincipalName = dataSet.Principals.PrincipalNameColumn;
        }

        protected override void initDataSourceTableDefinitionClone()
        {
            CSearchDataSet dataSet = dataSource as CSearchDataSet;
            // Merge fills the new empty typed table with the rows of dataSet.Rights, giving the
            // dialog a copy it can change.
            dataSourceTable = new CSearchDataSet.RightsDataTable();
            dataSourceTable.Merge(dataSet.Rights);
        }

        protected override void removeUser(DataRowEventArgs e)
        {
            // The row is removed from the cloned rights table; if e.Row is not a RightsRow, the
            // cast passes null.
            SearchRights.RemoveRightsRow(e.Row as CSearchDataSet.RightsRow);
        }
    }
}
