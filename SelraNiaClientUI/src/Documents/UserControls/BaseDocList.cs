/*
 * Lists documents in a grid bound to a data set's Docs table, with display names, dates and icons
 * applied as each row is formatted. Bind stores the data set for later row lookups, binds the
 * grid, maps sender IDs to principal names, applies the grid's column specs and refetches the
 * rows. The FormattingRow handler reads the stored data set for each record row. It replaces user
 * IDs with names, shortens dates or blanks null dates, and marks quick documents with a type icon.
 * The image-column helpers add pictures under unique keys from a counter shared by all instances.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Janus.Windows.GridEX;

using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using static SelraNia.Client.Resources.Graphics.ImagesByContext;


namespace SelraNia.Client.UI.Documents.UserControls
{
    /// <summary>
    /// Basic document list. Preformates standard document columns as documents.
    /// </summary>
    public class BaseDocList : BaseTabularDocPanel
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDocList"/> class.
        /// </summary>
        public BaseDocList()
        {
            InitializeComponent();

            // The designer's 8-bit depth is replaced. Changing ColorDepth resets the image
            // collection, so pictures must be added after this line.
            ilGridPictures.ColorDepth = ColorDepth.Depth32Bit;
            // The grid is handed to the base class as the control it works on.
            this.GridControl = this.gridDocList;
        }

        #endregion Ctors

        #region Dispose

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Component Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDocList));
            Janus.Windows.GridEX.GridEXLayout gridEXLayout = new Janus.Windows.GridEX.GridEXLayout();
            this.gridDocList = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
            this.ilGridPictures = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridDocList)).BeginInit();
            this.SuspendLayout();
            // 
            // gridDocList
            // 
            this.gridDocList.AccessibleDescription = resources.GetString("gridDocList.AccessibleDescription");
            this.gridDocList.AccessibleName = resources.GetString("gridDocList.AccessibleName");
            this.gridDocList.AllowDrop = true;
            this.gridDocList.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.gridDocList.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.gridDocList_FormattingRow);
            resources.ApplyResources(this.gridDocList, "gridDocList");
            this.gridDocList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gridDocList.BackgroundImage")));
            this.gridDocList.ContextMenuStrip = this.BaseContextMenuStrip;
            resources.ApplyResources(gridEXLayout, "gridEXLayout1");
            this.gridDocList.DesignTimeLayout = gridEXLayout;
            this.gridDocList.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Standard;
            this.gridDocList.GroupByBoxVisible = false;
            this.gridDocList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gridDocList.ImeMode")));
            this.gridDocList.Name = "gridDocList";
            this.gridDocList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gridDocList.RightToLeft")));
            this.gridDocList.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // ilGridPictures
            // 
            this.ilGridPictures.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ilGridPictures, "ilGridPictures");
            this.ilGridPictures.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // BaseDocList
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.gridDocList);
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Name = "BaseDocList";
            ((System.ComponentModel.ISupportInitialize)(this.gridDocList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

        #region Fields

        /// <summary>
        /// Used to make image keys and shared by all instances. Each call to
        /// addValuesToColumnItemList increments it before use, so the first key is "23453".
        /// </summary>
        private static int nonRepeatingRandomNumber = 23452;

        private IContainer components;

        /// <summary>
        /// The current data source.
        /// </summary>
        protected CDocDataSet DataSource;

        /// <summary>
        /// The document grid.
        /// </summary>
        protected ABJanusGrid gridDocList;

        private ImageList ilGridPictures;

        #endregion Fields

        #region Bind

        /// <summary>
        /// Binds the data source to the form controls.
        /// </summary>
        public override void Bind(CDocDataSet dataSource)
        {
            base.Bind(dataSource);
            // Stored here because FormattingRow looks up Users and Docs rows in it for every
            // record row.
            DataSource = dataSource;
            gridDocList.DataSource = dataSource.Docs;
            bindUsersValueLists(dataSource);
            bindImageLists();
            // Refetch runs after the value lists and column specs are set, so the rows are loaded
            // with them in place.
            gridDocList.Refetch();
        }

        private void bindUsersValueLists(CDocDataSet dataSource)
        {
            // Grids whose layout has no FromUser column are left unchanged.
            if (gridDocList.RootTable.Columns.Contains("FromUser"))
            {
                gridDocList.RootTable.Columns["FromUser"].HasValueList = true;
                // Each cell's PrincipalID value is shown as the matching PrincipalName from the
                // Users rows.
                gridDocList.RootTable.Columns["FromUser"].ValueList.PopulateValueList(
                    dataSource.Users.Rows, "PrincipalID", "PrincipalName");
            }
        }

        private void bindImageLists()
        {
            gridDocList.SetColumnSpecs();
        }

        #endregion Bind

        #region Image list methods

        private void addValuesToColumnItemList(GridEXValueListItemCollection VLIC, int EnumValue, Image image)
        {
            // Incremented before use, so every image gets a key never used before, even across
            // instances.
            nonRepeatingRandomNumber++;
            string imageKey = nonRepeatingRandomNumber.ToString();
            ilGridPictures.Images.Add(imageKey, image);
            // The item has no text and displays the picture stored under the new key.
            VLIC.Add(new GridEXValueListItem(EnumValue, String.Empty, ilGridPictures.Images.IndexOfKey(imageKey)));
        }

        private GridEXValueListItemCollection setImageColumnPrefs(GridEXColumn gridEXColumn, Image image)
        {
            gridEXColumn.HeaderImage = image;
            gridEXColumn.Width = 20;
            gridEXColumn.EditType = Janus.Windows.GridEX.EditType.NoEdit;
            gridEXColumn.ColumnType = Janus.Windows.GridEX.ColumnType.Image;
            gridEXColumn.Caption = String.Empty;
            // Moves the column to the first position as a narrow image-only column. Its value list
            // is emptied and returned for addValuesToColumnItemList to fill.
            gridEXColumn.Table.Columns[gridEXColumn.Key].Position = 0;
            gridEXColumn.HasValueList = true;
            gridEXColumn.ValueList.Clear();
            return gridEXColumn.ValueList;
        }

        #endregion Image list methods

        #region Event Handlers

        private void gridDocList_FormattingRow(object sender, RowLoadEventArgs e)
        {
            // Only record rows are formatted; group and other rows are skipped.
            if (e.Row.RowType == RowType.Record)
            {
                if (gridDocList.RootTable.Columns.Contains("FromUser"))
                {
                    // The user lookup uses the first match; an empty FromUser or one missing from
                    // Users leaves the cell text as it is.
                    object fromUser = e.Row.Cells["FromUser"].Value;
                    DataRow[] userRows = fromUser == null || fromUser == DBNull.Value ? new DataRow[0]
                        : DataSource.Users.Select("PrincipalID = " + fromUser.ToString());
                    if (userRows.Length > 0)
                        e.Row.Cells["FromUser"].Text = userRows[0]["PrincipalName"].ToString();
                    e.Row.Cells["FromUser"].ToolTipText = e.Row.Cells["FromUser"].Text;
                }

                foreach (string column in new string[] { "DueDate", "StartDate", "StatusDate" })
                {
                    if (gridDocList.RootTable.Columns.Contains(column))
                    {
                        DateTime time;
                        // Cell text that does not parse as a date is left as it is. A parsed
                        // null-date value, as judged by Entity.IsNullDate, shows as empty.
                        if (DateTime.TryParse(e.Row.Cells[column].Text, out time))
                        {
                            if (!Entity.IsNullDate(time))
                            {
                                e.Row.Cells[column].Text = time.ToShortDateString();
                                e.Row.Cells[column].ToolTipText = e.Row.Cells[column].Text;
                            }
                            else
                            {
                                e.Row.Cells[column].Text = e.Row.Cells[column].ToolTipText = String.Empty;
                            }
                        }
                    }
                }

                // The icon is set only when the data has an IsQuickDoc column and the grid has a
                // DocType column.
                if (DataSource.Docs.Columns.Contains("IsQuickDoc") && e.Row.Table.Columns.Contains("DocType"))
                {
                    CDocDataSet.DocsRow[] docRows = (CDocDataSet.DocsRow[])DataSource.Docs.Select(
                        "DocID = " + e.Row.Cells["DocID"].Value.ToString());
                    // The icon is set only when exactly one Docs row has this DocID and its
                    // IsQuickDoc value is true.
                    if ((docRows.Length == 1) && ((bool)docRows[0]["IsQuickDoc"]))
                    {
                        e.Row.Cells["DocType"].Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentType.QuickDoc;
                    }
                }
            }
        }

        #endregion Event Handlers
    }
}
