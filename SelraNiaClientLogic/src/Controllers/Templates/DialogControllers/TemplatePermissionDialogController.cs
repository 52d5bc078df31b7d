/*
 * Drives the permissions dialog for a whole template, working on a copy of the dataset's
 * TemplateRights table. Rows with a right of 0 are hidden by the grid filter, so clearing a right
 * to 0 acts as removal and setting it again brings the user back. The rights offered are the
 * translated TemplateAccessRightsEnum values, minus None and any value without a description. The
 * base class calls the overrides here for the rights and principal columns and for building the
 * working copy.
 */
using System;
using System.Data;
using System.Collections.Generic;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI;
using SelraNia.Common.Logging;
using SelraNia.Client.Logic.Controllers.CommonControls;
namespace SelraNia.Client.Logic.Controllers.Templates.DialogControllers
{
    internal class TemplatePermissionDialogController : PermissionsDialogController
    {
        private CTemplateDataset.TemplateRightsDataTable TemplateRights
        {
            get
            {
                return dataSourceTable as CTemplateDataset.TemplateRightsDataTable;
            }
        }

        private CTemplateDataset.PrincipalsDataTable Principals
        {
            get { return (tablePrincipals as CTemplateDataset.PrincipalsDataTable); }
        }

        public TemplatePermissionDialogController(long userID, PermissionsDialog permissionsDialog, CTemplateDataset dataSource)
            : base(userID, permissionsDialog, dataSource)
        {
            // Hides rows whose right is 0 and appends to any filter already set: an existing
            // filter "X" becomes "X AND Right <> 0".
            if (((PermissionsDialog)Form).RowFilter == null || ((PermissionsDialog)Form).RowFilter == String.Empty)
            {
                ((PermissionsDialog)Form).RowFilter = "Right <> 0";
            }
            else
            {
                ((PermissionsDialog)Form).RowFilter += " AND Right <> 0";
            }

            ((PermissionsDialog)Form).ShowPublicForEveryone = true;
        }

        protected override Dictionary<object, string> RightsDescriptionList
        {
            get
            {
                Dictionary<TemplateAccessRightsEnum, string> rightsDescriptionList =
                    ResourceHelper.GetEnumTranslations<TemplateAccessRightsEnum>(SelraNia.Shared.Resources.Enums.TemplateAccessRightsEnum.ResourceManager);

                removeTemplateAccessRight(rightsDescriptionList);
                return ConvertToObjectStringDictionary<TemplateAccessRightsEnum>(rightsDescriptionList);
            }
        }
        
        protected override void addNewPrincipalToDataSource(string userIDGAL, string principalName)
        {
            bool principalFound = false;
            DataView dv = tablePrincipals.DefaultView;            
            // Finds an existing principal by email; FixApostrophes prepares the address for the
            // quoted filter string, and this filter stays on the default view afterwards.
            dv.RowFilter = "email = '" + SelraNia.Common.Validation.EmailValidator.FixApostrophes(userIDGAL) + "'";
            long principalID;
            if (dv.Count > 0) //exists
            {
                principalFound = true;
                principalID = (long)dv[0]["PrincipalID"];

                // Template rights rows are looked up by PrincipalID only, whereas field rights
                // also need a field ID.
                CTemplateDataset.TemplateRightsRow existingRow =
                    TemplateRights.FindByPrincipalID(principalID);
                if (existingRow != null) //it already exists
                {
                    // A principal whose right was cleared to 0 is still in the table but hidden by
                    // the filter; resetting it to NoPermission shows it again instead of adding a
                    // second row.
                    if (existingRow.Right == 0)
                    {
                        existingRow.Right = (int)TemplateAccessRightsEnum.NoPermission;
                    }
                    return;
                }
            }
            else
            {
                principalID = DummyPrincipalID;
            }

            if (!principalFound)
            {
                CTemplateDataset.PrincipalsRow newPrincipalsRow = Principals.NewPrincipalsRow();
                newPrincipalsRow.PrincipalID = principalID;
                newPrincipalsRow.PrincipalName = principalName;
                newPrincipalsRow.Email = userIDGAL;
                Principals.AddPrincipalsRow(newPrincipalsRow);
            }

            CTemplateDataset.TemplateRightsRow newTemplateRights = TemplateRights.NewTemplateRightsRow();
            newTemplateRights.PrincipalID = principalID;
            // New entries start at NoPermission, the same value used above when a cleared row is
            // restored.
            newTemplateRights.Right = (int)TemplateAccessRightsEnum.NoPermission;
            TemplateRights.AddTemplateRightsRow(newTemplateRights);
        }

        protected override void initDataSourceDefinition()
        {
            CTemplateDataset ds = dataSource as CTemplateDataset;
            colPrincipalID = ds.TemplateRights.PrincipalIDColumn;
            colRight = ds.TemplateRights.RightColumn;

            tablePrincipals = ds.Principals;
            colID = ds.Principals.PrincipalIDColumn;
            colPrincipalName = ds.Principals.PrincipalNameColumn;
        }

        protected override void initDataSourceTableDefinitionClone()
        {
            CTemplateDataset ds = dataSource as CTemplateDataset;
            dataSourceTable = new CTemplateDataset.TemplateRightsDataTable();
            // The dialog edits this merged copy, not the dataset's TemplateRights table, and the
            // TemplateRights property reads it back.
            dataSourceTable.Merge(ds.TemplateRights);
        }

        protected override void removeUser(DataRowEventArgs e)
        {
            try
            {
                ((CTemplateDataset.TemplateRightsRow)(e.Row)).Right = 0; //remove the right
                // Setting the right to 0 first hides the row; a row added during this dialog is
                // then removed from the copy entirely, while a row from the dataset keeps 0 as its
                // change.
                if (e.Row.RowState == DataRowState.Added)
                {
                    (dataSourceTable as CTemplateDataset.TemplateRightsDataTable)
                        .RemoveTemplateRightsRow(e.Row as CTemplateDataset.TemplateRightsRow);
                }
            }
            catch (System.Exception exp)
            {
                // A failure here is logged and not passed on to the caller.
                Log.ClientLog.Error("Error removing user from permissions list.", exp);
            }
        }

        private void removeTemplateAccessRight(Dictionary<TemplateAccessRightsEnum, string> list)
        {
            // A null list is left as it is.
            if (list != null)
            {
                // None is not offered as a choice, and Remove does nothing if the list has no
                // entry for it.
                list.Remove(TemplateAccessRightsEnum.None);

                //Remove templates rights contain empty string desription
                List<TemplateAccessRightsEnum> listToRemove = new List<TemplateAccessRightsEnum>();
                // Keys are gathered first and removed in a second loop because a Dictionary cannot
                // be changed while its Keys are being enumerated.
                foreach (TemplateAccessRightsEnum key in list.Keys)
                {
                    if (string.IsNullOrEmpty(list[key]))
                    {
                        listToRemove.Add(key);
                    }
                }

                foreach (TemplateAccessRightsEnum key in listToRemove)
                {
                    list.Remove(key);
                }
            }
        }
    }
}
