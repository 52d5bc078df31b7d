/*
 * Extends the Janus GridEX into a document grid that blocks adding and deleting rows and forwards
 * Escape to the host form's cancel button. As each record row is formatted, it is styled by
 * folder, due date and status, and its cells get tooltips. When the binding context changes and a
 * data source is set, every DateTime column gets the culture's date pattern (with time when
 * DisplayHours is true), and the first row becomes current. SetColumnSpecs, run by the owner once
 * columns exist, turns known columns into narrow leftmost icon columns whose value lists point
 * into one shared image list. The date pattern is computed on first use and cached in
 * currentDatePattern.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using Janus.Windows.GridEX;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;
using SelraNia.Client.Resources.Graphics;
using System.ComponentModel;
using System.Diagnostics;
using GridIcons16x16 = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// Common grid that is being used across all application modules
    /// </summary>
    public class ABJanusGrid : GridEX
    {
        /// <summary>
        /// Folder id assumed when a document's FolderID is null. It is only compared against
        /// DeletedFolderId when styling.
        /// </summary>
        private const long UnfiledFolderId = 100;
        /// <summary>
        /// Rows in this folder are drawn gray and italic, which takes precedence over past-due and
        /// status styling.
        /// </summary>
        private const long DeletedFolderId = 101;

        /// <summary>
        /// Holds every icon added by SetColumnSpecs. Value list items store indexes into this list,
        /// so it has to be the grid's ImageList for those indexes to resolve.
        /// </summary>
        private ImageList ilGridPictures = new ImageList();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool displayHours = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string currentDatePattern = string.Empty;

        public ABJanusGrid()
        {
            AllowAddNew = InheritableBoolean.False;
            // Cell editing stays allowed at grid level, while adding and deleting rows are
            // switched off.
            AllowEdit = InheritableBoolean.True;
            AllowDelete = InheritableBoolean.False;
            RowHeaders = InheritableBoolean.False;
            KeyDown += new KeyEventHandler(ABJanusGrid_KeyDown);
            // FormattingRow applies the per-row styles and tooltips. BindingContextChanged applies
            // date formats and picks the first row once a data source is bound.
            FormattingRow += new RowLoadEventHandler(ABJanusGrid_FormattingRow);
            BindingContextChanged += new EventHandler(ABJanusGrid_BindingContextChanged);
            GroupByBoxVisible = false;
            VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            HideSelection = HideSelection.Highlight;
            ilGridPictures.ColorDepth = ColorDepth.Depth32Bit;
            ScrollBars = Janus.Windows.GridEX.ScrollBars.Vertical;
            ColumnAutoResize = true;

        }

        /// <summary>
        /// Escape pressed in the grid clicks the host form's CancelButton when one is set. The key
        /// is marked handled even if there is no cancel button. Without a host form, or for any
        /// other key, nothing is done.
        /// </summary>
        private void ABJanusGrid_KeyDown(object sender, KeyEventArgs e)
        {
            Form f = this.FindForm();
            
            if (f == null) return;

            if (e.KeyCode == Keys.Escape)
            {
                if (f.CancelButton != null)
                    f.CancelButton.PerformClick();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Displays time values if true
        /// </summary>
        [DefaultValue(true)]
        public bool DisplayHours
        {
            // Changing this after CurrentDatePattern has been read has no effect on formats,
            // because the pattern is cached.
            [DebuggerNonUserCode]
            get { return displayHours; }
            [DebuggerNonUserCode]
            set { displayHours = value; }
        }

        /// <summary>
        /// Gets the data row of the first selected item
        /// </summary>
        public System.Data.DataRow SelectedDataSourceRow
        {
            get
            {
                // Only the first selected item is used. The result is null when nothing is
                // selected or when the bound object isn't a DataRowView.
                if (this.SelectedItems.Count > 0)
                {
                    object grid_dataRow = this.SelectedItems[0].GetRow().DataRow;
                    if (grid_dataRow != null)
                    {
                        DataRowView drv = grid_dataRow as DataRowView;
                        
                        if (drv != null)
                            return drv.Row;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The getter returns the raw bound object of each selected item, which is a DataRowView
        /// for DataTable-bound grids rather than a DataRow.
        /// </summary>
        public List<object> SelectedDataRows
        {
            get
            {
                List<object> ls = new List<object>();
                foreach (GridEXSelectedItem ls_item in SelectedItems)
                    ls.Add(ls_item.GetRow().DataRow);
                return ls;
            }
            // Replaces the selection with the grid rows bound to the given objects, skipping
            // objects that have no grid row. Any exception, including one from a null list, is
            // swallowed, and the selection is left as far as it was built.
            set
            {
                try
                {
                    this.SelectedItems.Clear();
                    foreach (object i in value)
                    {
                        GridEXRow gxr = this.GetRow(i);
                        if (gxr != null)
                            this.SelectedItems.Add(gxr.Position);
                    }
                }
                catch
                { }
            }
        }

        private void ABJanusGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            // Non-record rows, such as group rows, and rows not bound through a DataRowView are
            // left unformatted.
            if (e.Row.RowType == RowType.Record && e.Row.DataRow is DataRowView)
            {
                CDocDataSet.DocsRow docRow = (e.Row.DataRow as DataRowView).Row as CDocDataSet.DocsRow;
                if (docRow != null)
                {
                    // The Unfiled default covers a null FolderID. It also remains in place if
                    // reading the row throws inside the try below.
                    long FolderID = UnfiledFolderId;

                    bool isPastDue = false;

                    try
                    {
                        if (!docRow.IsFolderIDNull())
                            FolderID = docRow.FolderID;
                        else
                            FolderID = UnfiledFolderId;
                        // Past due means the status is New or InProgress and there is a set due
                        // date earlier than today. With today being the 10th, a due date on the
                        // 9th counts and one on the 10th does not. Because DueDate is compared
                        // with midnight today, any time on an earlier day counts.
                        isPastDue = (docRow.Status == (int)StatusEnum.InProgress || docRow.Status == (int)StatusEnum.New) &&
                                    (!Entity.IsNullDate(docRow.DueDate) && docRow.DueDate.CompareTo(DateTime.Today) < 0);
                    }
                    catch { }

                    // Only one style applies, with this precedence: deleted folder first, then
                    // past due, then status colours.
                    if (FolderID == DeletedFolderId)
                    {
                        GridEXFormatStyle gxfs = new GridEXFormatStyle();
                        gxfs.ForeColor = Color.Gray;
                        // The italic font is built from the grid's current font, so only the style
                        // changes.
                        gxfs.Font = new Font(e.Row.GridEX.Font, FontStyle.Italic);
                        e.Row.RowStyle = gxfs;
                    }
                    else
                        if (isPastDue)
                        {
                            GridEXFormatStyle gxfs = new GridEXFormatStyle();
                            gxfs.ForeColor = Color.Red;
                            e.Row.RowStyle = gxfs;
                        }
                        else
                        {
                            GridEXFormatStyle gxfsDocStatus = new GridEXFormatStyle();
                            // Statuses other than Completed and the two cancelled values leave the
                            // row's default style untouched.
                            switch (docRow.Status)
                            {
                                case (int)StatusEnum.Completed:
                                    gxfsDocStatus.ForeColor = Color.DarkGreen;
                                    e.Row.RowStyle = gxfsDocStatus;
                                    break;
                                case (int)StatusEnum.Cancelled:
                                case (int)StatusEnum.UserCancelled:
                                    // Both cancelled statuses are struck through, while Completed
                                    // is shown in dark green.
                                    gxfsDocStatus.Font = new Font(e.Row.GridEX.Font, FontStyle.Strikeout);
                                    e.Row.RowStyle = gxfsDocStatus;
                                    break;
                            }
                        }

                    foreach (GridEXCell gxc in e.Row.Cells)
                    {
                        if (gxc.Column.ColumnType != ColumnType.ImageAndText)
                        {
                            gxc.ToolTipText = DocRowToToolTipString(docRow);
                        }
                        if (gxc.Column.Type == typeof(DateTime))
                        {

                            // FormatString is set on the shared column, so it affects every row of
                            // that column. It uses the same cached pattern as SetDateFormat.
                            gxc.Column.FormatString = CurrentDatePattern;

                        }

                    }
                }
                // Applies to every DataRowView-bound record row, not only document rows. Each
                // non-image cell's tooltip becomes its displayed text, and a
                // NullReferenceException while reading Text is ignored so that one cell can't stop
                // the rest.
                foreach (GridEXCell gxc in e.Row.Cells)
                {
                    if (gxc.Column.ColumnType != ColumnType.ImageAndText)
                    {
                        try
                        { gxc.ToolTipText = gxc.Text; }
                        catch (System.NullReferenceException) { }
                    }
                }
            }
        }

        /// <summary>
        /// Runs whenever the binding context changes. It returns early with no data source, and
        /// otherwise re-applies date formats before choosing the current row.
        /// </summary>
        void ABJanusGrid_BindingContextChanged(object sender, EventArgs e)
        {
            if (DataSource == null)
                return;

            SetDateFormat();

            // DataSource is already known to be non-null here, so the row count decides whether
            // the first row becomes current.
            if ((DataSource!=null) && (RowCount > 0))
                this.Row = 0;
            else this.Row = -3;
        }

        /// <summary>
        /// Computed from the current thread's UI culture: the short date pattern, replaced by the
        /// full date-time pattern when DisplayHours is true. For en-US that gives "M/d/yyyy" or
        /// "dddd, MMMM d, yyyy h:mm:ss tt". Later changes to the culture are not picked up once the
        /// value is cached.
        /// </summary>
        [DebuggerNonUserCode]
        private string CurrentDatePattern
        {
            get
            {
                if (string.IsNullOrEmpty(currentDatePattern))
                {
                    currentDatePattern = System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern;
                    if (DisplayHours)
                        currentDatePattern = System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.FullDateTimePattern;
                }
                return currentDatePattern;
            }
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // ABJanusGrid
            // 
            ColumnAutoResize = true;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Builds a newline-separated summary of document id, the due date in short form when set,
        /// then subject and description. For id 42 with no due date and subject "Budget", it gives
        /// "42\nBudget\n" followed by the description. A null row yields an empty string.
        /// </summary>
        private string DocRowToToolTipString(CDocDataSet.DocsRow docsRow)
        {
            string toolTipText = string.Empty;
            if (docsRow != null)
            {
                toolTipText += docsRow.DocID.ToString();
                if (!docsRow.IsDueDateNull())
                {
                    toolTipText += "\n" + docsRow.DueDate.ToShortDateString();
                }
                toolTipText += "\n" + docsRow.Subject;
                toolTipText += "\n" + docsRow.DescriptionText;
            }
            return toolTipText;
        }

        /// <summary>
        /// Must run after the RootTable columns exist. Each column found by key becomes an icon
        /// column with a refilled value list. Every call adds fresh copies of the images to
        /// ilGridPictures, because each one gets a new counter key.
        /// </summary>
        public void SetColumnSpecs()
        {
            #region Added ImageList
            // The value list items added below hold indexes into ilGridPictures, so the grid has
            // to draw from that same list.
            this.ImageList = ilGridPictures;
            #endregion

            // Status and UserStatus get the same value-to-icon table. Several values share one
            // icon; for example, UserCancelled, ExternalCancelled and Cancelled all show the
            // Cancelled image.
            if (RootTable.Columns.Contains("Status"))
            {
                RootTable.Columns["Status"].CellToolTip = CellToolTip.NoTooltip;
                RootTable.Columns["Status"].AllowSize = false;
                // Moves the column to position 0 and returns its emptied value list, which the
                // calls below fill.
                GridEXValueListItemCollection VLICStatus = setImageColumnPrefs(RootTable.Columns["Status"], GridIcons16x16.Headers.DocumentStatus);
                //Insert UserStatus
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.UserCancelled, GridIcons16x16.DocumentStatus.Cancelled);
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.UserDraft, GridIcons16x16.DocumentStatus.Draft);
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.Published, GridIcons16x16.DocumentStatus.Published);
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.UserFrozen, GridIcons16x16.DocumentStatus.Frozen);

                //Insert Status 
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.InternalDraft, GridIcons16x16.DocumentStatus.Draft);
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.InternalPublished, GridIcons16x16.DocumentStatus.Published);
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.ExternalInProgress, GridIcons16x16.DocumentStatus.InProgress);
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.ExternalCancelled, GridIcons16x16.DocumentStatus.Cancelled);
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.ExternalCompleted, GridIcons16x16.DocumentStatus.Completed);
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.ExternalFrozen, GridIcons16x16.DocumentStatus.Frozen);
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.ExternalRejected, GridIcons16x16.DocumentStatus.Rejected);


                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.NoStatus, GridIcons16x16.DocumentStatus.NoStatus);//No status
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.Cancelled, GridIcons16x16.DocumentStatus.Cancelled);//Cancelled
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.Completed, GridIcons16x16.DocumentStatus.Completed);//Completed
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.Draft, GridIcons16x16.DocumentStatus.Draft);//Draft
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.InProgress, GridIcons16x16.DocumentStatus.InProgress);//In Progress
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.Frozen, GridIcons16x16.DocumentStatus.Frozen);//Frozen
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.New, GridIcons16x16.DocumentStatus.New);//New
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.NotReceived, GridIcons16x16.DocumentStatus.NotReceived);//Not Received
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.PendingApproval, GridIcons16x16.DocumentStatus.PendingApproval);//Pending Approval
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.Rejected, GridIcons16x16.DocumentStatus.Rejected);//Rejected
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.Started, GridIcons16x16.DocumentStatus.Started);//Started
                addValuesToColumnItemList(VLICStatus, (int)StatusEnum.Sent, GridIcons16x16.DocumentStatus.Sent);//Sent

            }

            if (RootTable.Columns.Contains("UserStatus"))
            {
                RootTable.Columns["UserStatus"].CellToolTip = CellToolTip.NoTooltip;
                RootTable.Columns["UserStatus"].AllowSize = false;
                GridEXValueListItemCollection VLICUserStatus = setImageColumnPrefs(RootTable.Columns["UserStatus"], GridIcons16x16.Headers.DocumentStatus);
                //Insert UserStatus
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.UserCancelled, GridIcons16x16.DocumentStatus.Cancelled);
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.UserDraft, GridIcons16x16.DocumentStatus.Draft);
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.Published, GridIcons16x16.DocumentStatus.Published);
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.UserFrozen, GridIcons16x16.DocumentStatus.Frozen);

                //Insert Status 
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.InternalDraft, GridIcons16x16.DocumentStatus.Draft);
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.InternalPublished, GridIcons16x16.DocumentStatus.Published);
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.ExternalInProgress, GridIcons16x16.DocumentStatus.InProgress);
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.ExternalCancelled, GridIcons16x16.DocumentStatus.Cancelled);
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.ExternalCompleted, GridIcons16x16.DocumentStatus.Completed);
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.ExternalFrozen, GridIcons16x16.DocumentStatus.Frozen);
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.ExternalRejected, GridIcons16x16.DocumentStatus.Rejected);


                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.NoStatus, GridIcons16x16.DocumentStatus.NoStatus);//No status
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.Cancelled, GridIcons16x16.DocumentStatus.Cancelled);//Cancelled
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.Completed, GridIcons16x16.DocumentStatus.Completed);//Completed
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.Draft, GridIcons16x16.DocumentStatus.Draft);//Draft
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.InProgress, GridIcons16x16.DocumentStatus.InProgress);//In Progress
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.Frozen, GridIcons16x16.DocumentStatus.Frozen);//Frozen
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.New, GridIcons16x16.DocumentStatus.New);//New
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.NotReceived, GridIcons16x16.DocumentStatus.NotReceived);//Not Received
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.PendingApproval, GridIcons16x16.DocumentStatus.PendingApproval);//Pending Approval
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.Rejected, GridIcons16x16.DocumentStatus.Rejected);//Rejected
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.Started, GridIcons16x16.DocumentStatus.Started);//Started
                addValuesToColumnItemList(VLICUserStatus, (int)StatusEnum.Sent, GridIcons16x16.DocumentStatus.Sent);//Sent
            }

            if (RootTable.Columns.Contains("DocType"))
            {
                RootTable.Columns["DocType"].AllowSize = false;
                RootTable.Columns["DocType"].CellToolTip = CellToolTip.NoTooltip;
                GridEXValueListItemCollection VLICDocType = setImageColumnPrefs(RootTable.Columns["DocType"], GridIcons16x16.Headers.DocumentType);
                addValuesToColumnItemList(VLICDocType, (int)DocTypeEnum.None, GridIcons16x16.DocumentType.None);
                addValuesToColumnItemList(VLICDocType, (int)DocTypeEnum.Decision, GridIcons16x16.DocumentType.Decision);
                addValuesToColumnItemList(VLICDocType, (int)DocTypeEnum.Meeting, GridIcons16x16.DocumentType.Meeting);
                addValuesToColumnItemList(VLICDocType, (int)DocTypeEnum.Task, GridIcons16x16.DocumentType.Task);
                addValuesToColumnItemList(VLICDocType, (int)DocTypeEnum.Multi, GridIcons16x16.DocumentType.Multi);
            }
            // Only 0 and DBNull get value list entries, both using the empty icon. The column's
            // ImageIndex is set to the full attachment icon.
            if (RootTable.Columns.Contains("AttachmentCount"))
            {
                RootTable.Columns["AttachmentCount"].AllowSize = false;
                RootTable.Columns["AttachmentCount"].CellToolTip = CellToolTip.NoTooltip;
                GridEXValueListItemCollection VLICAttachmentCount = setImageColumnPrefs(RootTable.Columns["AttachmentCount"], GridIcons16x16.Headers.Attachments);
                ilGridPictures.Images.Add("EmptyImage", GridIcons16x16.Attachments.Empty);
                ilGridPictures.Images.Add("Attachment", GridIcons16x16.Attachments.Full);

                RootTable.Columns["AttachmentCount"].ImageIndex = ilGridPictures.Images.IndexOfKey("Attachment");
                //add 0 equals empty
                VLICAttachmentCount.Add(new GridEXValueListItem(0, "", ilGridPictures.Images.IndexOfKey("EmptyImage")));
                // DBNull needs its own entry because a null count does not match the integer 0
                // item.
                VLICAttachmentCount.Add(new GridEXValueListItem(DBNull.Value, "", ilGridPictures.Images.IndexOfKey("EmptyImage")));
            }
            if (RootTable.Columns.Contains("Priority"))
            {
                RootTable.Columns["Priority"].AllowSize = false;
                RootTable.Columns["Priority"].CellToolTip = CellToolTip.NoTooltip;
                GridEXValueListItemCollection VLICPriority = setImageColumnPrefs(RootTable.Columns["Priority"], GridIcons16x16.Headers.Priority);
                // Only priorities 3 and 1 map to icons. Any other value, including 2, has no entry
                // in the list.
                addValuesToColumnItemList(VLICPriority, 3, GridIcons16x16.Priority.High);
                addValuesToColumnItemList(VLICPriority, 1, GridIcons16x16.Priority.Low);
            }
        }

        /// <summary>
        /// Gives every DateTime column the cached pattern. It does nothing while there is no
        /// RootTable.
        /// </summary>
        private void SetDateFormat()
        {
            if (RootTable == null)
                return;

            foreach (GridEXColumn gxc in RootTable.Columns)
                if (gxc.Type == typeof(DateTime))
                    gxc.FormatString = CurrentDatePattern;

        }

        /// <summary>
        /// Makes the column a 20-pixel, captionless image column with a combo editor and a header
        /// icon, moves it to position 0 and clears its value list. Because each configured column
        /// is moved to 0 in turn, with all five present the final left-to-right order is Priority,
        /// AttachmentCount, DocType, UserStatus, Status.
        /// </summary>
        private GridEXValueListItemCollection setImageColumnPrefs(GridEXColumn gridEXColumn, Image image)
        {
            gridEXColumn.HeaderImage = image;
            gridEXColumn.Width = 20;
            gridEXColumn.EditType = EditType.Combo;
            gridEXColumn.ColumnType = ColumnType.Image;
            gridEXColumn.Caption = "";
            //column on the extreme left
            gridEXColumn.Table.Columns[gridEXColumn.Key].Position = 0;


            gridEXColumn.HasValueList = true;
            gridEXColumn.ValueList.Clear();
            return gridEXColumn.ValueList;
        }

        //Counter used to build unique image list keys
        private static int nonRepeatingRandomNumber = 23452;

        /// <summary>
        /// Adds the image under the next counter key and maps the value to that image's index with
        /// empty display text. Passing the same bitmap twice creates two separate list entries.
        /// </summary>
        private void addValuesToColumnItemList(GridEXValueListItemCollection VLIC, int EnumValue, Image image)
        {
            nonRepeatingRandomNumber = nonRepeatingRandomNumber + 1;
            string KeyToImageList = nonRepeatingRandomNumber.ToString();

            ilGridPictures.Images.Add(KeyToImageList, image);
            VLIC.Add(new GridEXValueListItem(EnumValue, "", ilGridPictures.Images.IndexOfKey(KeyToImageList)));
        }
    }
}
