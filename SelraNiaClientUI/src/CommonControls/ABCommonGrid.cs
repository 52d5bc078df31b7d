/*
 * A read-only DataGridView preset that selects whole rows, hides row headers, blocks adding and
 * deleting rows and expects hand-defined columns. SelectedDataSourceRow maps the current grid row
 * back to the DataRow it is bound to.
 */
using System.Windows.Forms;
using System.Data;

namespace SelraNia.Client.UI.CommonControls
{
    public class ABCommonGrid : DataGridView
    {
        public ABCommonGrid()
        {
            RowHeadersVisible=false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoGenerateColumns = false;
            ReadOnly = true;
        }

        /// <summary>
        /// Gets the data row bound to the current grid row
        /// </summary>
        public DataRow SelectedDataSourceRow
        {
            get
            {
                if (this.CurrentRow != null)
                {
                    // Rows bound through a DataView arrive as DataRowView. Any other bound item is
                    // tried as a plain DataRow, so the result is null if neither fits.
                    DataRowView drv = this.CurrentRow.DataBoundItem as DataRowView;
                    if (drv != null)
                        return drv.Row;
                    return this.CurrentRow.DataBoundItem as DataRow;
                }
                return null;
            }
        }
    }
}
