/*
 * Shows the bound data set's sub-item rows in a four-column list and turns user gestures into
 * events for its presenter and host. DataBind stores the data, rebuilds the list, and creates the
 * presenter on the first call or rebinds it on later calls. Double-click, Enter, Delete and
 * selection changes raise events, gated by the CanOpen and CanRemove flags. Before an add event is
 * raised, an unsaved parent is saved through the Save event. ToOfflineMode turns off adding and
 * removing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Client.Presenters.Controls;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Lists the item's sub-items, oldest first, and lets the user open, remove and add them
    /// through its presenter.
    /// </summary>
    public class SubItemsView : BaseControl, ISubItemsView
    {
        private ListView listSubItems;
        private ColumnHeader colSubject;
        private ColumnHeader colTo;
        private ColumnHeader colDueDate;
        private ColumnHeader colStatus;
        private SubItemsViewPresenter m_presenter;
        /// <summary>
        /// Shared by RefreshData, SaveNewParent and the presenter; null means nothing is bound, so
        /// the list stays empty and adds are allowed.
        /// </summary>
        private CDocDataSet m_data;
        private bool m_isOfflineMode;

        public event EventHandler Remove;
        public event EventHandler Open;
        public event EventHandler SelectionChanged;
        public event EventHandler<AddEventsArgs> AddActionMail;
        public event EventHandler<AddEventsArgs> AddActionDoc;
        public event EventHandler<PasteEventArgs> Paste;
        public event EventHandler SubItemsCountChanged;
        public event EventHandler Publish;

        /// <summary>
        /// Raised before a sub-item is added to an item that was never saved, so the host saves it
        /// first and the sub-item can be linked to it.
        /// </summary>
        public event EventHandler Save;

        public SubItemsView()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Gates both double-click and Enter; while false, the Open event is never raised.
        /// </summary>
        [DefaultValue(false)]
        public bool CanOpen { get; set; }

        [DefaultValue(false)]
        public bool CanRemove { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanAddActionMail { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanAddActionDoc { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CDocDataSet Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        [Browsable(false)]
        public int SubItemsCount
        {
            // Counts list rows, so it reflects the last RefreshData rather than the data set
            // itself.
            get { return listSubItems.Items.Count; }
        }

        [Browsable(false)]
        public List<CDocDataSet.DocsRow> SelectedSubItems
        {
            get
            {
                var rows = new List<CDocDataSet.DocsRow>();
                foreach (ListViewItem item in listSubItems.SelectedItems)
                {
                    // Each item's Tag holds the SubItemFields that RefreshData attached, so the
                    // row comes from there.
                    rows.Add(((SubItemFields)item.Tag).SubItemRow);
                }
                return rows;
            }
        }

        [Browsable(false)]
        public CDocDataSet.DocsRow SelectedSubItem
        {
            // Null unless exactly one item is selected; with two selected it is null too.
            get { return listSubItems.SelectedItems.Count == 1 ? ((SubItemFields)listSubItems.SelectedItems[0].Tag).SubItemRow : null; }
        }

        public bool IsOfflineMode
        {
            get { return m_isOfflineMode; }
        }

        #endregion

        #region ICDocBindable Members

        public void DataBind(long userID, CDocDataSet data, CTemplateDataset templateDataSet)
        {
            m_data = data;
            RefreshData();
            // Later binds reuse the presenter, giving it the new data and calling ToggleCommands
            // instead of building a second one.
            if (m_presenter == null)
            {
                m_presenter = new SubItemsViewPresenter(userID, this, data);
            }
            else
            {
                m_presenter.Data = data;
                m_presenter.ToggleCommands();
            }
        }

        public void UndoDataBind()
        {
            // Only the list is cleared; m_data and the presenter are kept, and
            // SubItemsCountChanged is not raised.
            listSubItems.Items.Clear();
        }

        #endregion

        /// <summary>
        /// Lists every sub-item row of the item, that is every Docs row but the item's own.
        /// </summary>
        public void RefreshData()
        {
            // The old count is compared after the rebuild: 3 rows before and 3 after raises no
            // event, even if the rows differ.
            int count = listSubItems.Items.Count;
            // BeginUpdate and EndUpdate stop repainting while the list is cleared and refilled.
            listSubItems.BeginUpdate();
            listSubItems.Items.Clear();
            if (m_data != null)
            {
                var subItems = new List<SubItemFields>();
                foreach (CDocDataSet.DocsRow row in m_data.Docs)
                {
                    if (row.RowState != DataRowState.Deleted && row != m_data.PrimaryDoc)
                    {
                        subItems.Add(new SubItemFields(m_data, row));
                    }
                }
                // Sorting before the items are added makes the list order follow the comparer, not
                // the Docs table order.
                subItems.Sort(SubItemsComparer.Comparer);
                foreach (SubItemFields fields in subItems)
                {
                    // Cell order must match the column order set in InitializeComponent.
                    var item = new ListViewItem(new[] { fields.Subject, fields.To, fields.DueDate, fields.StatusStr });
                    item.Tag = fields;
                    listSubItems.Items.Add(item);
                }
            }
            listSubItems.EndUpdate();

            if (count != listSubItems.Items.Count && SubItemsCountChanged != null)
            {
                SubItemsCountChanged(this, EventArgs.Empty);
            }
        }

        public void AddSubActionDoc(long typeID)
        {
            // SaveNewParent runs first, so Save may be raised even when no AddActionDoc handler is
            // attached.
            if (SaveNewParent() && AddActionDoc != null)
            {
                AddActionDoc(this, new AddEventsArgs(typeID));
            }
        }

        public void AddSubActionMail(long typeID)
        {
            if (SaveNewParent() && AddActionMail != null)
            {
                AddActionMail(this, new AddEventsArgs(typeID));
            }
        }

        public void ToOfflineMode()
        {
            // Nothing in this class sets the flag back to false.
            m_isOfflineMode = true;
            CanAddActionDoc = CanAddActionMail = CanRemove = false;
        }

        /// <summary>
        /// A sub-item links to its parent by the parent's DocID, so an unsaved parent is saved
        /// first. Returns false when it is still unsaved.
        /// </summary>
        private bool SaveNewParent()
        {
            // A negative DocID marks a parent that was never saved; the Save handler is expected
            // to give it a real ID.
            if (m_data != null && m_data.PrimaryDoc.DocID < 0 && Save != null)
            {
                Save(this, EventArgs.Empty);
            }
            // Checked again after Save: DocID -1 saved to 57 returns true, while no handler, or a
            // failed save, leaves -1 and returns false.
            return m_data == null || m_data.PrimaryDoc.DocID >= 0;
        }

        private void listSubItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        private void listSubItems_DoubleClick(object sender, EventArgs e)
        {
            if (CanOpen && Open != null)
            {
                Open(this, EventArgs.Empty);
            }
        }

        private void listSubItems_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Delete and Enter are handled; other keys pass through unchanged.
            if (e.KeyCode == Keys.Delete && CanRemove && Remove != null)
            {
                Remove(this, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.Enter && CanOpen && Open != null)
            {
                Open(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            this.listSubItems = new ListView();
            this.colSubject = new ColumnHeader { Text = "Subject", Width = 160 };
            this.colTo = new ColumnHeader { Text = "To", Width = 100 };
            this.colDueDate = new ColumnHeader { Text = "Due date", Width = 80 };
            this.colStatus = new ColumnHeader { Text = "Status", Width = 80 };
            this.SuspendLayout();
            this.listSubItems.Columns.AddRange(new[] { colSubject, colTo, colDueDate, colStatus });
            this.listSubItems.Dock = DockStyle.Fill;
            this.listSubItems.FullRowSelect = true;
            this.listSubItems.HideSelection = false;
            this.listSubItems.Name = "listSubItems";
            this.listSubItems.View = System.Windows.Forms.View.Details;
            this.listSubItems.SelectedIndexChanged += new EventHandler(this.listSubItems_SelectedIndexChanged);
            this.listSubItems.DoubleClick += new EventHandler(this.listSubItems_DoubleClick);
            this.listSubItems.KeyDown += new KeyEventHandler(this.listSubItems_KeyDown);
            this.Controls.Add(this.listSubItems);
            this.Name = "SubItemsView";
            this.Size = new System.Drawing.Size(200, 150);
            this.ResumeLayout(false);
        }
    }
}
