/*
 * Drives the permissions dialog for one template field, letting users be added to or removed from
 * that field's rights. The base class gets the field's dataset and calls the overrides here for
 * the columns that hold principal IDs, rights and names. It also calls them for a working copy of
 * FieldRights, and every edit goes to that copy. Adding a user finds or creates a Principals row
 * by email and then adds a rights row for the field; removing one deletes an unsaved row or clears
 * its right.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic.Controllers.CommonControls;

#endregion

namespace SelraNia.Client.Logic.Controllers.Templates.DialogControllers
{
    internal class FieldPermissionDialogController : PermissionsDialogController
    {
        #region Constructors

        public FieldPermissionDialogController(long userID, PermissionsDialog permissionsDialog, CTemplateDataset.FieldsRow fieldRow)
            : base(userID, permissionsDialog, fieldRow.Table.DataSet)
        {
            m_Field = fieldRow;
            permissionsDialog.OKButtonEnabled = true;

            // Looks up the field's creator among the dataset's principals; an unknown creator is
            // shown as an empty name.
            CTemplateDataset.PrincipalsRow creator = ((CTemplateDataset)fieldRow.Table.DataSet).Principals.FindByPrincipalID(fieldRow.CreatedBy);
            permissionsDialog.CreatedBy = creator == null ? string.Empty : creator.PrincipalName;

            // Narrows the grid to this field's rows with a nonzero right and appends to any filter
            // already set: with FieldID 42 and an existing filter "X", the result is "X AND
            // FieldID = 42 AND Right <> 0".
            if (((PermissionsDialog)Form).RowFilter == null || ((PermissionsDialog)Form).RowFilter == String.Empty)
            {
                ((PermissionsDialog)Form).RowFilter = "FieldID = " + fieldRow.FieldID.ToString() + " AND Right <> 0";
            }
            else
            {
                ((PermissionsDialog)Form).RowFilter += " AND FieldID = " + fieldRow.FieldID.ToString() + " AND Right <> 0";
            }
        }

        #endregion

        #region Properties

        protected override Dictionary<object, string> RightsDescriptionList
        {
            get
            {
                // NONE, ALL and ADMINISTRATOR are not offered as choices in the dialog.
                Dictionary<FieldAccessRightsEnum, string> rightsDescriptionList =
                    ResourceHelper.GetEnumTranslations<FieldAccessRightsEnum>(SelraNia.Shared.Resources.Enums.FieldAccessRightsEnum.ResourceManager);

                // Remove does nothing when a value has no translation, so a missing entry causes
                // no error.
                rightsDescriptionList.Remove(FieldAccessRightsEnum.NONE);
                rightsDescriptionList.Remove(FieldAccessRightsEnum.ALL);
                rightsDescriptionList.Remove(FieldAccessRightsEnum.ADMINISTRATOR);
                return ConvertToObjectStringDictionary<FieldAccessRightsEnum>(rightsDescriptionList);
            }
        }

        #endregion

        #region Methods

        protected override void addNewPrincipalToDataSource(string userIDGAL, string principalName)
        {
            bool principalFound = false;
            DataView dv = tablePrincipals.DefaultView;
            // Finds an existing principal by email, passing the address through FixApostrophes
            // because it sits inside a quoted filter string; this filter stays set on the table's
            // default view after the method returns.
            dv.RowFilter = "email = '" + SelraNia.Common.Validation.EmailValidator.FixApostrophes(userIDGAL) + "'";
            long principalID;
            if (dv.Count > 0) //exists
            {
                principalFound = true;
                principalID = (long)dv[0]["PrincipalID"];
                // A principal that already has a rights row for this field is not added a second
                // time.
                if (FieldRights.FindByFieldIDPrincipalID(m_Field.FieldID, principalID) != null)//already exists in the list
                {
                    return;
                }
            }
            else
            {
                // An address not found in Principals gets DummyPrincipalID and a new principal row
                // below.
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

            CTemplateDataset.FieldRightsRow newFieldRights = FieldRights.NewFieldRightsRow();
            newFieldRights.FieldID = m_Field.FieldID;
            newFieldRights.PrincipalID = principalID;
            // New entries start with the fixed right value 2.
            newFieldRights.Right = 2;
            FieldRights.AddFieldRightsRow(newFieldRights);
        }

        protected override void initDataSourceDefinition()
        {
            CTemplateDataset ds = dataSource as CTemplateDataset;
            colPrincipalID = ds.FieldRights.PrincipalIDColumn;
            colRight = ds.FieldRights.RightColumn;

            tablePrincipals = ds.Principals;
            colID = ds.Principals.PrincipalIDColumn;
            colPrincipalName = ds.Principals.PrincipalNameColumn;
        }

        /// <summary>
        /// Builds a new FieldRights table and merges the dataset's rows into it, so the dialog's
        /// edits land in dataSourceTable, which the FieldRights property below reads.
        /// </summary>
        protected override void initDataSourceTableDefinitionClone()
        {
            CTemplateDataset ds = dataSource as CTemplateDataset;
            dataSourceTable = new CTemplateDataset.FieldRightsDataTable();
            dataSourceTable.Merge(ds.FieldRights);
        }

        protected override void removeUser(DataRowEventArgs e)
        {
            // A row added during this dialog is dropped outright; a row that came from the dataset
            // stays with its right set to NONE, so the removal remains as a change to that row.
            if (e.Row.RowState == DataRowState.Added)
            {
                e.Row.Table.Rows.Remove(e.Row);
            }
            else
            {
                ((CTemplateDataset.FieldRightsRow)e.Row).Right = (int)FieldAccessRightsEnum.NONE; //remove the right
            }
        }

        #endregion

        #region Private Methods

        private CTemplateDataset.FieldRightsDataTable FieldRights
        {
            get { return (dataSourceTable as CTemplateDataset.FieldRightsDataTable); }
        }

        private CTemplateDataset.PrincipalsDataTable Principals
        {
            get { return (tablePrincipals as CTemplateDataset.PrincipalsDataTable); }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The field being edited; its FieldID keys the grid filter and every new rights row.
        /// </summary>
        private CTemplateDataset.FieldsRow m_Field;

        #endregion
    }
}
