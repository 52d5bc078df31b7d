/*
 * Gives the shared permissions dialog what it needs to edit report access rights.
 * initDataSourceDefinition maps the report dataset's Rights and Principals columns onto the base
 * controller's fields. initDataSourceTableDefinitionClone copies the Rights table into
 * dataSourceTable, which ReportRights exposes with its typed type. Adding a principal writes a new
 * principal into the dataset's own Principals table but puts the new right only into the working
 * copy. Removing a principal also touches only the working copy, and both paths depend on the
 * fields the two init methods set.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SelraNia.Client.Logic.Managers;
using SelraNia.Common.ClientDataSets;

using SelraNia.Client.UI;
using SelraNia.Client.Logic.Controllers.CommonControls;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Shared.Resources;
using SelraNia.Common.Validation;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.Types;
using SelraNia.Client.UI.Report.Forms;
using Enums = SelraNia.Shared.Resources.Enums;

namespace SelraNia.Client.Logic.Controllers.Report.DialogControllers
{
  internal class ReportPermissionDialogController : PermissionsDialogController
  {

    public ReportPermissionDialogController(long userID, PermissionsDialog permissionsDialog
                                                , ReportDataSet dataSource)
                                  : base(userID, permissionsDialog, dataSource)
    {      
    }

    /// <summary>
    /// Gets the rights description list.
    /// </summary>
    /// <value>The rights description list.</value>
    protected override Dictionary<object, string> RightsDescriptionList
    {
      get 
      { 
        // Turns the translated names of ReportAccessRight values into a dictionary keyed by
        // object, which is the form the base dialog expects.
        return ConvertToObjectStringDictionary<ReportAccessRight>
                (ResourceHelper.GetEnumTranslations<ReportAccessRight>(Enums.ReportAccessRight.ResourceManager)); 
      }
    }

    /// <summary>
    /// Adds the new principal to data source.
    /// </summary>
    /// <param name="userIDGAL">The user ID gal.</param>
    /// <param name="principalName">Name of the principal.</param>
    protected override void addNewPrincipalToDataSource(string userIDGAL, string principalName)
    {
      bool exists = false;
      // This is the table's shared DefaultView, so the RowFilter set below is still in place after
      // the method returns.
      DataView dv = tablePrincipals.DefaultView;
      string xmlSafeNamingProp = EmailValidator.FixApostrophes(userIDGAL);
      // Looks for an exact match on the email column, using the address as changed by
      // FixApostrophes rather than the raw value.
      dv.RowFilter = "email = '" + xmlSafeNamingProp + "'";
      long principalID;
      if (dv.Count > 0)
      {
        exists = true;
        principalID = (long)dv[0]["PrincipalID"];
        // If the known principal already has a right in the working copy, nothing is added, so
        // adding the same principal a second time does nothing.
        if (ReportRights.FindByPrincipalID(principalID) != null) {
          return;
        }
      }
      else 
      {
        // An email with no match is given DummyPrincipalID, and both the new principal row and its
        // right row below use that ID.
        principalID = DummyPrincipalID;
      }

      if (!exists)
      {
        ReportDataSet.PrincipalsRow row = Principals.NewPrincipalsRow();
        row.PrincipalID = principalID;
        row.PrincipalName = principalName;
        row.Email = userIDGAL;
        Principals.AddPrincipalsRow(row);
      }

      ReportDataSet.RightsRow rr = ReportRights.NewRightsRow();
      rr.PrincipalID = principalID;
      // Every principal added here starts with the RegularUser right; the dialog can change it
      // afterwards.
      rr.Right = (int)ReportAccessRight.RegularUser; // Default right  
      ReportRights.AddRightsRow(rr);
    }

    protected override void initDataSourceDefinition()
    {
      ReportDataSet rDS = dataSource as ReportDataSet;
      colPrincipalID = rDS.Rights.PrincipalIDColumn;
      colRight = rDS.Rights.RightColumn;
      tablePrincipals = rDS.Principals;
      colID = rDS.Principals.PrincipalIDColumn;
      colPrincipalName = rDS.Principals.PrincipalNameColumn;
    }

    protected override void initDataSourceTableDefinitionClone()
    {
      ReportDataSet rDS = dataSource as ReportDataSet;
      // Rights are edited in a separate table, so rDS.Rights stays unchanged until a caller merges
      // RightTableValues back into it.
      dataSourceTable = new ReportDataSet.RightsDataTable();
      dataSourceTable.Merge((DataTable)rDS.Rights);
    }

    protected override void removeUser(DataRowEventArgs e)
    {
      ReportDataSet.RightsDataTable rights = dataSourceTable as ReportDataSet.RightsDataTable;
      // Removes the row from the working copy only; the dataset's Rights table is not touched
      // here.
      ReportRights.RemoveRightsRow(e.Row as ReportDataSet.RightsRow);
    }

    private ReportDataSet.RightsDataTable ReportRights
    {
      get { return dataSourceTable as ReportDataSet.RightsDataTable; }
    }


    private ReportDataSet.PrincipalsDataTable Principals
    {
        get { return tablePrincipals as ReportDataSet.PrincipalsDataTable; }
    }


  }

}
