/*
 * Shows the sub-items of one document in a Janus grid and its parent documents as links, and turns
 * toolbar, context-menu, grid and drag-and-drop actions into events for a host form.
 * Bind(DataTable, CDocDataSet) is the entry point: it stores the dataset, filters Docs down to
 * non-primary rows, builds the parent links, sets the grid's data source and then the Can* flags
 * from row 0 of Docs. Open, delete, duplicate and selection change each take the first selected
 * grid row and look up its DocID in the stored dataset, so a Bind call has to come before any of
 * them. SetFavoriteTemplates fills the drop-downs of the three split "new" buttons, and the items'
 * Tags carry the template IDs that the click handlers pass on in CreateDocumentEventArgs. No
 * document is created, opened or removed here; each action only raises an event for the host to
 * handle.
 */
using SelraNia.Client.Common;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Resources.Binaries.Resx;
using SelraNia.Client.Resources.Graphics;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Properties;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Janus.Windows.GridEX;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace SelraNia.Client.UI.Documents.UserControls
{
    /// <summary>
    /// Extends BaseTabularDocPanel and reuses its context menu, its cmiNew, cmiOpen and cmiDelete
    /// items, and its open and delete hooks, which are overridden further down.
    /// </summary>
    public class SubDocsPanel : BaseTabularDocPanel
    {
        /// <summary>
        /// InitializeComponent creates this as an empty dataset and binds the grid to its Docs
        /// table. Bind replaces it. Every DocID lookup in the row handlers goes through the dataset
        /// that was bound last.
        /// </summary>
        private CDocDataSet m_dataSource;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnRemove;
        private System.Windows.Forms.ToolStripButton btnOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnDuplicate;
        private SelraNia.Client.UI.CommonControls.ABJanusGrid abJanusGrid1;
        private System.Windows.Forms.ImageList ilGridPictures;
        private System.Windows.Forms.ToolStripSplitButton btnNewTask;
        private System.Windows.Forms.ToolStripSplitButton btnNewDecision;
        private System.Windows.Forms.ToolStripSplitButton btnNewMeeting;
        private System.Windows.Forms.ToolStripSeparator TSSeparator2;
        private System.Windows.Forms.ToolStripMenuItem cmiNewTask;
        private System.Windows.Forms.ToolStripMenuItem cmiNewDecision;
        private System.Windows.Forms.ToolStripMenuItem cmiNewMeeting;
        private System.Windows.Forms.ToolStripSeparator TSSeparator3;
        private System.Windows.Forms.ToolStripMenuItem cmiDuplicate;
        private System.Windows.Forms.ToolStripMenuItem cmiMarkUnread;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private SelraNia.Client.UI.CommonControls.GradientTableLayoutPanel layoutParentDocs;
        private System.Windows.Forms.ToolStripButton tsbOpenExisting;
        private SelraNia.Client.UI.CommonControls.IconLabel iconLabel1;
        private SelraNia.Client.UI.CommonControls.IconLabel iconLabel2;
        private System.Windows.Forms.ToolStripLabel tslblTemplateManager;

        #region Construction

        public SubDocsPanel()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because abJanusGrid1 is created there and is null
            // before that call.
            GridControl = abJanusGrid1;

            // The menu items take the images that InitializeComponent put on the matching toolbar
            // buttons, so each menu entry shows the same icon as its button. The designer gives
            // these menu items no image of their own.
            cmiNewTask.Image = btnNewTask.Image;
            cmiNewDecision.Image = btnNewDecision.Image;
            cmiNewMeeting.Image = btnNewMeeting.Image;
            cmiDuplicate.Image = btnDuplicate.Image;
            // Set before the base menu is rearranged. cmiDelete is inherited from the base panel.
            cmiDelete.Image = ImagesByContext.ToolbarIcons16x16.SubActionMailNew;

            // The base menu's generic "new" item is replaced by one item per document type. Each
            // insert looks up the index of cmiOpen again, so the items end up in order (task,
            // decision, meeting, separator), all just above Open.
            BaseContextMenuStrip.Items.RemoveAt(
                BaseContextMenuStrip.Items.IndexOf(cmiNew));

            BaseContextMenuStrip.Items.Insert(
                BaseContextMenuStrip.Items.IndexOf(cmiOpen),
                cmiNewTask);

            BaseContextMenuStrip.Items.Insert(
                BaseContextMenuStrip.Items.IndexOf(cmiOpen),
                cmiNewDecision);

            BaseContextMenuStrip.Items.Insert(
                BaseContextMenuStrip.Items.IndexOf(cmiOpen),
                cmiNewMeeting);

            BaseContextMenuStrip.Items.Insert(
                BaseContextMenuStrip.Items.IndexOf(cmiOpen),
                TSSeparator2);

            // These two are appended after all the base menu items, so Duplicate is always the
            // last entry, below its own separator.
            BaseContextMenuStrip.Items.Add(TSSeparator3);
            BaseContextMenuStrip.Items.Add(cmiDuplicate);
            // Lets the parent-link panel scroll when a document has more parents than fit in its
            // height.
            layoutParentDocs.AutoScroll = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the dataset for the DocID lookups, then resets the Tag on each "new" button and
        /// menu item. The Tag is a boxed long, which Convert.ToInt64 in the click handlers reads
        /// back as 0.
        /// </summary>
        public override void Bind(CDocDataSet dataSource)
        {
            base.Bind(dataSource);

            // m_dataSource must be set before ControlAuthorization or any grid handler runs. Each
            // of them reads Docs from this field or from the same dataset.
            m_dataSource = dataSource;

            // Every "new" button and menu item starts with template 0, meaning no template.
            // SetFavoriteTemplates later adds the drop-down items that carry real template IDs.
            long templateId = 0;

            btnNewTask.Tag = templateId;
            cmiNewTask.Tag = templateId;

            btnNewDecision.Tag = templateId;
            cmiNewDecision.Tag = templateId;

            btnNewMeeting.Tag = templateId;
            cmiNewMeeting.Tag = templateId;
        }

        /// <summary>
        /// Full binding sequence. The call to Bind(dataSource) runs first, so m_dataSource is
        /// already in place when ControlAuthorization and the grid events that follow the
        /// DataSource assignment read it.
        /// </summary>
        public void Bind(DataTable dt, CDocDataSet dataSource)
        {
            Bind(dataSource);

            // The filter hides the primary document, so the grid lists only sub-items. It is set
            // on the shared DefaultView of Docs, so anything else bound to that view sees the same
            // filter.
            dataSource.Docs.DefaultView.RowFilter = "IsPrimary = False";

            // Rebuilt on every bind, so the links always match the dataset's DocParents table.
            GenerateParentLinks(dataSource);
            // Runs against the grid's current root table. If that table has no FromUser column,
            // the step is skipped.
            bindUsersValueLists(dataSource);
            bindImageLists();

            // The data source is set after the value lists and column specs are applied, and after
            // the filter, so the grid first shows an already filtered view.
            abJanusGrid1.DataSource = dataSource.Docs.DefaultView;

            // Runs last, because it reads abJanusGrid1.Row, which only has a meaningful value once
            // the grid has its data source.
            ControlAuthorization(dataSource);
        }

        /// <summary>
        /// Adds one LinkLabel per DocParents row. The text is the localized name of the document
        /// type, a dash, then the subject. For example, a Meeting parent with subject "Budget"
        /// shows the resource string stored under the key "Meeting", then " - Budget". If that
        /// resource key is missing, GetString returns null and the type part comes out empty.
        /// </summary>
        private void GenerateParentLinks(CDocDataSet dataSource)
        {
            // Clearing first means that binding again never leaves links from the previous
            // document behind. A null dataset leaves the panel empty.
            layoutParentDocs.Controls.Clear();
            if (dataSource != null)
            {
                foreach (CDocDataSet.DocParentsRow ddr in dataSource.DocParents)
                {
                    LinkLabel ll = new LinkLabel();
                    ll.AutoSize = true;
                    // The Tag holds the parent ID. parentLink_Click reads it back through ToString
                    // and TryParse, so it must format as a plain integer.
                    ll.Tag = ddr.ParentID;
                    ll.Text = string.Format("{0} - {1}",
                            SelraNia.Shared.Resources.Enums.DocTypeEnum.ResourceManager.GetString(
                                ((DocTypeEnum)ddr.DocType).ToString()),
                            ddr.Subject);

                    // All links share this one handler. Only the Tag tells them apart.
                    ll.Click += new EventHandler(parentLink_Click);

                    // Parents the user can't view are still listed, but as disabled links.
                    ll.Enabled = ddr.CanView;

                    layoutParentDocs.Controls.Add(ll);
                }
            }
        }

        /// <summary>
        /// Senders other than a LinkLabel are ignored.
        /// </summary>
        private void parentLink_Click(object sender, EventArgs e)
        {

            if (sender is LinkLabel)
            {
                Int64 DocID;
                // A Tag that isn't numeric shows a message instead of throwing. A null Tag would
                // still throw at ToString.
                if (Int64.TryParse(((LinkLabel) sender).Tag.ToString(), out DocID))
                {
                    // Goes out as the OpenDoc event. The panel does not open the parent itself.
                    OnOpenParentDoc(new SelraNia.Client.Common.EventArgs<Int64>(DocID));
                }
                else
                {
                    LocalizedMessageBox.Show("Failed to convert link label tag information to Int64 document ID...");
                }
            }
        }

        /// <summary>
        /// Gets the favorite templates and generates the tool strip item approriately
        /// </summary>
        public void SetFavoriteTemplates(CEntityList favoriteTemplates)
        {
            // Must run after InitializeComponent, since it reuses tslblTemplateManager's text for
            // each template manager item.
            AddToolStripDropDownButtons(favoriteTemplates, btnNewTask, new EventHandler(AddNewTaskClick));
            // The same favourites list fills all three buttons. Only the handlers and icons differ
            // per document type.
            AddToolStripDropDownButtons(favoriteTemplates, btnNewDecision, new EventHandler(AddNewDecisionClick));
            AddToolStripDropDownButtons(favoriteTemplates, btnNewMeeting, new EventHandler(AddNewMeetingClick));
        }


        #endregion

        #region Generate Toolstrip New Buttons

        /// <summary>
        /// Rebuilds the whole drop-down of a split "new" button, so calling it again replaces the
        /// old items instead of adding more. Order is: the no-template item, a separator, one item
        /// per favourite template, another separator, then the template manager item. With an empty
        /// favourites list the two separators sit next to each other.
        /// </summary>
        private void AddToolStripDropDownButtons(CEntityList favoriteTemplates, ToolStripSplitButton item,
            EventHandler noTemplateClickHandler)
        {
            System.ComponentModel.ComponentResourceManager resources = new
                System.ComponentModel.ComponentResourceManager(typeof(SubDocsPanel));

            // New item objects are built on every call, so each call gives each button its own
            // fresh drop-down.
            ToolStripMenuItem noTemplateItem = new ToolStripMenuItem();
            ToolStripMenuItem templateManagerItem = new ToolStripMenuItem();

            item.DropDownItems.Clear();

            // The no-template item has a Tag of -1, while Bind puts 0 on the buttons themselves.
            // So the host sees -1 when the drop-down item is picked and 0 when the button face is
            // clicked, and either value means "no template".
            noTemplateItem.Tag = -1;
            noTemplateItem.Click += new EventHandler(noTemplateClickHandler);
            // The button is matched by reference against the three fields. For any other split
            // button, the no-template item gets no text or image, and the template manager item
            // gets no click handler.
            if (item == this.btnNewTask)
            {
                noTemplateItem.Text = Captions.NoTypeActionItem;
                noTemplateItem.Image = ImagesByContext.ToolbarIcons16x16.Task;

                templateManagerItem.Click += new EventHandler(this.OpenTemplateManagerForTask);
            }
            if (item == this.btnNewDecision)
            {
                noTemplateItem.Text = Captions.NoTypeDecision;
                noTemplateItem.Image = ImagesByContext.ToolbarIcons16x16.Decision;

                templateManagerItem.Click += new EventHandler(this.OpenTemplateManagerForDecision);
            }
            if (item == this.btnNewMeeting)
            {
                noTemplateItem.Text = Captions.NoTypeDocument;
                noTemplateItem.Image = ImagesByContext.ToolbarIcons16x16.Meeting;

                templateManagerItem.Click += new EventHandler(this.OpenTemplateManagerForMeeting);
            }

            item.DropDownItems.Add(noTemplateItem);

            ToolStripSeparator separator = new ToolStripSeparator();
            item.DropDownItems.Add(separator);

            ToolStripMenuItem newItem;
            // A null favourites list throws here. An empty one adds no template items.
            foreach (CEntityList.ListRow lr in favoriteTemplates.List)
            {
                newItem = new ToolStripMenuItem();
                // The template's display name becomes the menu text. The icon is the same for
                // every template.
                newItem.Text = lr.Name;
                // The Tag is stored as a string. The click handlers turn it back into a number
                // with Convert.ToInt64, so it has to stay numeric text.
                newItem.Tag = lr.EntityID.ToString();
                newItem.Image = ImagesByContext.ToolbarIcons16x16.Form;

                // For meetings, a favourite template raises SelectDoc, flagged true, instead of
                // AddNewDoc. The no-template meeting item still goes through AddNewMeetingClick
                // and AddNewDoc, so a host that handles only one of the two events will miss some
                // meeting requests.
                if (item == this.btnNewMeeting)
                {
                    newItem.Click += new EventHandler(newDocument_Click);
                }
                else
                {
                    // For tasks and decisions, a template item uses the same handler as the
                    // no-template item, so the Tag text decides the template. For example,
                    // EntityID 57 gives the Tag "57", and AddNewTaskClick raises AddNewDoc with
                    // template 57 and type Action.
                    newItem.Click += new EventHandler(noTemplateClickHandler);
                }

                item.DropDownItems.Add(newItem);
            }

            separator = new ToolStripSeparator();
            item.DropDownItems.Add(separator);

            // The designer label on the toolbar supplies the localized caption, so this item
            // follows the same resources as that label.
            templateManagerItem.Text = tslblTemplateManager.Text;
            templateManagerItem.Image = ImagesByContext.TemplateIcons16x16.TemplateManager;

            item.DropDownItems.Add(templateManagerItem);

        }

        #endregion




        #region Events

        /// <summary>
        /// Create a new document based on the meeting template that is selected in the drop down list
        /// </summary>
        public event EventHandler<CreateDocumentEventArgs> SelectDoc;

        /// <summary>
        /// Nothing is raised when no handler is attached. A Tag that is not numeric text makes
        /// Convert.ToInt64 throw.
        /// </summary>
        private void newDocument_Click(object sender, EventArgs e)
        {
            if (SelectDoc != null)
            {
                // The menu item's Tag is the template ID text written in
                // AddToolStripDropDownButtons.
                CreateDocumentEventArgs createDocumentEventArgs = new CreateDocumentEventArgs(Convert.ToInt64(((ToolStripMenuItem)sender).Tag), DocTypeEnum.Meeting, true);
                SelectDoc(this, createDocumentEventArgs);
            }
        }

        /// <summary>
        /// The menu item's Tag must hold a CreateSubMeetingArgs. Any other Tag type makes the cast
        /// throw.
        /// </summary>
        private void subItem_Click(object sender, EventArgs e)
        {
            //User selects a subject from list of subjects

            CreateSubMeetingArgs csmeArgs = (CreateSubMeetingArgs)((ToolStripMenuItem)sender).Tag;
            // The default meeting template file name is a shared setting. It is swapped for this
            // subject's template only while AddNewDoc runs and is put back afterwards. If a
            // handler throws, the old value is not restored, because there is no finally block.
            string sOldMeetingTemplate = ClientProxy.Instance.ABSettings.FilesAndFolders.DefaultMeetingTemplateFileName;

            //Set word template name here based on subject selected
            ClientProxy.Instance.ABSettings.FilesAndFolders.DefaultMeetingTemplateFileName = csmeArgs.WordTemplateName;
            // Uses the template ID from the subject's args and raises AddNewDoc, not SelectDoc,
            // with the same flag that newDocument_Click passes.
            CreateDocumentEventArgs createDocumentEventArgs = new CreateDocumentEventArgs(csmeArgs.TemplateID, DocTypeEnum.Meeting, true);
            if (AddNewDoc != null)
            {
                AddNewDoc(this, createDocumentEventArgs);
            }

            // Restoring the setting here means that only the AddNewDoc handlers that run
            // synchronously see the subject's template name.
            ClientProxy.Instance.ABSettings.FilesAndFolders.DefaultMeetingTemplateFileName = sOldMeetingTemplate;
        }

        #endregion



        /// <summary>
        /// Binds the grid to a separate DataView over dt, so the table's DefaultView filter is left
        /// as it is. RetrieveStructure rebuilds the columns from that view, and only after that can
        /// DocID and IsPrimary be looked up and hidden.
        /// </summary>
        private void bindToTable(DataTable dt)
        {
            DataView dv = new DataView(dt);
            dv.RowFilter = "IsPrimary = false";
            abJanusGrid1.DataSource = dv;
            abJanusGrid1.RetrieveStructure();
            abJanusGrid1.RootTable.Columns["DocID"].Visible = false;
            abJanusGrid1.RootTable.Columns["IsPrimary"].Visible = false;
        }

        /// <summary>
        /// Turns the FromUser column into a lookup. The cell stores a PrincipalID from Users and
        /// shows the matching PrincipalName.
        /// </summary>
        private void bindUsersValueLists(CDocDataSet dataSource)
        {
            if (abJanusGrid1.RootTable.Columns.Contains("FromUser"))
            {
                abJanusGrid1.RootTable.Columns["FromUser"].HasValueList = true;
                abJanusGrid1.RootTable.Columns["FromUser"].ValueList.PopulateValueList(
                    dataSource.Users.Rows,
                    "PrincipalID",
                    "PrincipalName");
            }
        }

        /// <summary>
        /// Forwards to the grid's own SetColumnSpecs, so the column layout and images come from
        /// that control.
        /// </summary>
        private void bindImageLists()
        {
            abJanusGrid1.SetColumnSpecs();
        }

        /// <summary>
        /// Adds the image to ilGridPictures under a fresh key, then adds a value-list item that
        /// shows that image, with empty text, for cells equal to EnumValue. IndexOfKey turns the
        /// key into the position that the grid's ImageList uses.
        /// </summary>
        private void addValuesToColumnItemList(GridEXValueListItemCollection VLIC, int EnumValue, System.Drawing.Image image)
        {
            // The counter is static, so image keys stay unique across all panels in the process.
            // Starting from 23452, the first image gets key "23453".
            nonRepeatingRandomNumber = nonRepeatingRandomNumber + 1;
            string keyForANewImage = nonRepeatingRandomNumber.ToString();
            ilGridPictures.Images.Add(keyForANewImage, image);

            VLIC.Add(new GridEXValueListItem(EnumValue, "", ilGridPictures.Images.IndexOfKey(keyForANewImage)));
        }

        /// <summary>
        /// Turns a column into a 20-pixel, read-only image column with no caption. It then clears
        /// its value list and returns it, ready to be filled one entry at a time by
        /// addValuesToColumnItemList.
        /// </summary>
        private Janus.Windows.GridEX.GridEXValueListItemCollection setImageColumnPrefs(GridEXColumn gridEXColumn, System.Drawing.Image image)
        {
            gridEXColumn.HeaderImage = image;
            gridEXColumn.Width = 20;
            gridEXColumn.EditType = Janus.Windows.GridEX.EditType.NoEdit;
            gridEXColumn.ColumnType = Janus.Windows.GridEX.ColumnType.Image;
            gridEXColumn.Caption = "";
            // Moves the image column to the far left.
            gridEXColumn.Table.Columns[gridEXColumn.Key].Position = 0;
            gridEXColumn.HasValueList = true;
            gridEXColumn.ValueList.Clear();
            return gridEXColumn.ValueList;
        }

        /// <summary>
        /// Example: Docs holds a primary task row and two sub-items, CanAddSub is true, and a row
        /// is selected. That gives CanOpen, CanDelete, CanDuplicate and CanAddNewItems all true. If
        /// the primary row is a Meeting instead, only CanOpen stays true. CanAddNewMeeting is never
        /// set here.
        /// </summary>
        private void ControlAuthorization(CDocDataSet dataSource)
        {
            // Row 0 of Docs is taken as the document being shown, which is the primary one. An
            // empty Docs table throws here.
            CDocDataSet.DocsRow currentDocRequested = dataSource.Docs[0];

            bool isCurrentDocMeeting = currentDocRequested.DocType == (int)DocTypeEnum.Meeting;

            // A grid row of -3 is the "no row" position that RemoveRowSelection also sets. In that
            // state, open, delete and duplicate are turned off. Otherwise open depends only on
            // Docs holding more than the one primary row, not on which row is selected.
            if (abJanusGrid1.Row == -3)
            {
                DisableRowRelatedControls();
            }
            else
            {
                // Count includes the primary row, so at least two rows are needed for there to be
                // a sub-item to open.
                bool _hasSubs = dataSource.Docs.Count > 1;
                this.CanOpen = _hasSubs;
                // Meetings never allow delete, duplicate or new sub-items from this panel, even
                // when CanAddSub is true.
                this.CanDelete = this.CanDuplicate = currentDocRequested.CanAddSub && (!isCurrentDocMeeting);
            }
            // This covers only tasks, decisions and "open existing". Meeting creation is
            // controlled separately through CanAddNewMeeting.
            this.CanAddNewItems = currentDocRequested.CanAddSub && (!isCurrentDocMeeting);
        }

        /// <summary>
        /// Also used as the Invoke target in abJanusGrid1_SelectionChanged, which is why it takes
        /// no arguments.
        /// </summary>
        private void DisableRowRelatedControls()
        {
            CanDelete = false;
            CanOpen = false;
            CanDuplicate = false;
        }

        /// <summary>
        /// Changes only the toolbar button's look and text. The click still raises DuplicateSubDoc,
        /// and cmiDuplicate is left unchanged.
        /// </summary>
        public void SetDuplicateButtonForMeeting()
        {
            btnDuplicate.Image = Images.carryForward;
            btnDuplicate.ToolTipText = Properties.Resources.CarryForward;
            btnDuplicate.Text = Properties.Resources.CarryForward;

        }

        /// <summary>
        /// Puts back the copy icon and caption, reversing SetDuplicateButtonForMeeting.
        /// </summary>
        public void SetDuplicateButtonForTaskDecision()
        {
            btnDuplicate.Image = Images.Copy;
            btnDuplicate.ToolTipText = Properties.Resources.Duplicate;
            btnDuplicate.Text = Properties.Resources.Duplicate;

        }

        #region Public Properties

        /// <summary>
        /// The toolbar button and the context-menu item are always set together. The getter reads
        /// the button as the source of truth.
        /// </summary>
        public bool CanOpen
        {
            get { return btnOpen.Enabled; }
            set
            {
                btnOpen.Enabled = value;
                cmiOpen.Enabled = value;
            }
        }

        public bool CanAddNewItems
        {
            // The getter reports only the decision button, which the setter keeps in step with
            // task and "open existing".
            get { return btnNewDecision.Enabled; }
            set
            {
                btnNewDecision.Enabled = value;
                cmiNewDecision.Enabled = value;

                btnNewTask.Enabled = value;
                cmiNewTask.Enabled = value;

                tsbOpenExisting.Enabled = value;
            }
        }


        /// <summary>
        /// Neither Bind nor ControlAuthorization sets this, so the host decides when meetings can
        /// be added.
        /// </summary>
        public bool CanAddNewMeeting
        {
            get { return btnNewMeeting.Enabled; }
            set
            {
                btnNewMeeting.Enabled = value;
                cmiNewMeeting.Enabled = value;
            }
        }



        /// <summary>
        /// cmiDelete belongs to the base menu, so this also turns the inherited Delete entry on or
        /// off.
        /// </summary>
        public bool CanDelete
        {
            get { return btnRemove.Enabled; }
            set
            {
                btnRemove.Enabled = value;
                cmiDelete.Enabled = value;
            }
        }

        public bool CanDuplicate
        {
            get { return btnDuplicate.Enabled; }
            set
            {
                btnDuplicate.Enabled = value;
                cmiDuplicate.Enabled = value;
            }
        }


        /// <summary>
        /// Moves the grid to position -3, which ControlAuthorization reads as "no row". With an
        /// empty grid nothing is changed.
        /// </summary>
        public void RemoveRowSelection()
        {
            if (this.abJanusGrid1 != null)
            {
                if (this.abJanusGrid1.RowCount > 0)
                    this.abJanusGrid1.Row = -3;
            }
        }

        #endregion

        #region Control events

        private void abJanusGrid1_DoubleClick(object sender, EventArgs e)
        {
            ManageOpenSubDoc();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            ManageOpenSubDoc();
        }

        /// <summary>
        /// Called by the base panel when its context-menu Open item is used, so the menu, the
        /// toolbar and a double-click all take the same path.
        /// </summary>
        protected override void cmiOpenCurrentItem()
        {
            ManageOpenSubDoc();
        }

        private void ManageOpenSubDoc()
        {
            // Nothing opens unless a data record is current, so group or header rows are ignored.
            if (abJanusGrid1.SelectedItems.Count == 0) return;
            // GetRow returns the grid's current row, so the record-type check applies to that row
            // and not to the selection.
            if (abJanusGrid1.GetRow().RowType != Janus.Windows.GridEX.RowType.Record) return;

            Janus.Windows.GridEX.GridEXSelectedItemCollection sToc = abJanusGrid1.SelectedItems;

            // Only the first selected row is used. Its DocID is looked up again in
            // m_dataSource.Docs so handlers get the typed dataset row, not the view's row.
            DataRow drSource = (sToc[0].GetRow().DataRow as DataRowView).Row;

            // FindByDocID returns null when the DocID is not in m_dataSource.Docs, and the event
            // is then raised with a null row.
            DataRow drDoc = m_dataSource.Docs.FindByDocID((Int64)drSource["DocID"]);

            OnOpenSubDoc(new DataRowEventArgs(drDoc));
        }

        private void OnOpenSubDoc(DataRowEventArgs e)
        {
            if (OpenSubDoc != null)
            {
                OpenSubDoc(this, e);
            }
        }

        public event EventHandler<DataRowEventArgs> OpenSubDoc;

        /// <summary>
        /// Converts whichever Tag the sender carries: a boxed long 0 from the button face or
        /// cmiNewTask, a boxed int -1 from the no-template drop-down item, or numeric text from a
        /// template item. All three convert, for example "57" to 57.
        /// </summary>
        private void AddNewTaskClick(object sender, EventArgs e)
        {
            long templateID = Convert.ToInt64(((ToolStripItem)sender).Tag);
            RaiseNewDocEvent(templateID, DocTypeEnum.Action);
        }

        private void AddNewDecisionClick(object sender, EventArgs e)
        {
            long templateID = Convert.ToInt64(((ToolStripItem)sender).Tag);
            RaiseNewDocEvent(templateID, DocTypeEnum.Decision);
        }

        private void AddNewMeetingClick(object sender, EventArgs e)
        {
            long templateID = Convert.ToInt64(((ToolStripItem)sender).Tag);
            RaiseNewDocEvent(templateID, DocTypeEnum.Meeting);
        }

        private void OpenExistingDoc(object sender, EventArgs e)
        {
            RaiseOpenExisting();
        }

        /// <summary>
        /// Uses the two-argument CreateDocumentEventArgs constructor, unlike the meeting paths in
        /// newDocument_Click and subItem_Click, which pass an extra true.
        /// </summary>
        private void RaiseNewDocEvent(Int64 templateID, DocTypeEnum docType)
        {
            CreateDocumentEventArgs newEvent = new CreateDocumentEventArgs(templateID, docType);
            OnAddNewDoc(newEvent);
        }

        private void OnAddNewDoc(CreateDocumentEventArgs e)
        {
            if (AddNewDoc != null)
            {
                AddNewDoc(this, e);
            }
        }

        /// <summary>
        /// All new-document requests from the task, decision and meeting buttons, their menu items
        /// and subItem_Click end up in this one event.
        /// </summary>
        public event CreateDocEventHandler AddNewDoc;

        private void RaiseOpenExisting()
        {
            EventArgs e = EventArgs.Empty;
            OnOpenExisting(e);
        }

        private void OnOpenExisting(EventArgs e)
        {
            if (OpenExisting != null)
            {
                OpenExisting(this, e);
            }
        }

        public event EventHandler OpenExisting;

        /// <summary>
        /// Passes on the original DragEventArgs, so the handler reads the dropped document ID from
        /// e.Data itself.
        /// </summary>
        private void OnDropExistingDoc(DragEventArgs e)
        {
            if (DropExistingDoc != null)
            {
                DropExistingDoc(this, e);
            }
        }

        public event DragEventHandler DropExistingDoc;

        private void btnRemove_Click(object sender, EventArgs e)
        {
            ManageRemoveSubDoc();
        }

        /// <summary>
        /// Called by the base panel for its Delete menu item, so the menu and btnRemove take the
        /// same path.
        /// </summary>
        protected override void cmiDeleteCurrentItem()
        {
            ManageRemoveSubDoc();
        }

        private void ManageRemoveSubDoc()
        {
            // Unlike open, this does not check the row type. It acts on the first selected item.
            if (abJanusGrid1.SelectedItems.Count == 0) return;

            // Only the first selected item is resolved, even when several rows are selected.
            Janus.Windows.GridEX.GridEXSelectedItemCollection sToc = abJanusGrid1.SelectedItems;
            DataRow drSource = (sToc[0].GetRow().DataRow as DataRowView).Row;
            DataRow drDoc = m_dataSource.Docs.FindByDocID((Int64)drSource["DocID"]);

            OnRemoveSubDoc(new DataRowEventArgs(drDoc));
        }

        private void OnRemoveSubDoc(DataRowEventArgs e)
        {
            if (RemoveSubDoc != null)
            {
                RemoveSubDoc(this, e);
            }
        }

        public event EventHandler<DataRowEventArgs> RemoveSubDoc;

        private void OnOpenParentDoc(EventArgs<Int64> e)
        {
            if (OpenDoc != null)
            {
                OpenDoc(this, e);
            }
        }

        public event EventHandler<EventArgs<Int64>> OpenDoc;

        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            ManageDuplicateSubDoc();
        }

        private void cmiDuplicate_Click(object sender, EventArgs e)
        {
            ManageDuplicateSubDoc();
        }

        /// <summary>
        /// Like remove, this skips the row-type check that open does, and it acts only on the first
        /// selected item.
        /// </summary>
        private void ManageDuplicateSubDoc()
        {
            if (abJanusGrid1.SelectedItems.Count == 0) return;

            Janus.Windows.GridEX.GridEXSelectedItemCollection sToc = abJanusGrid1.SelectedItems;
            DataRow drSource = (sToc[0].GetRow().DataRow as DataRowView).Row;
            DataRow drDoc = m_dataSource.Docs.FindByDocID((Int64)drSource["DocID"]);

            OnDuplicateSubDoc(new DataRowEventArgs(drDoc));
        }

        private void OnDuplicateSubDoc(DataRowEventArgs e)
        {
            if (DuplicateSubDoc != null)
            {
                DuplicateSubDoc(this, e);
            }
        }

        public event EventHandler<DataRowEventArgs> DuplicateSubDoc;

        private void abJanusGrid1_SelectionChanged(object sender, EventArgs e)
        {
            // Selecting nothing, or a non-data position (Position < 0), turns off the row actions.
            // Invoke is used so this still runs on the UI thread when the event comes from another
            // thread.
            if (abJanusGrid1.SelectedItems.Count == 0
                || abJanusGrid1.SelectedItems[0].Position < 0 ||
                abJanusGrid1.SelectedDataRows.Count == 0 || abJanusGrid1.SelectedDataRows[0] == null)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(DisableRowRelatedControls));
                    return;
                }
                else
                {
                    DisableRowRelatedControls();
                    return;
                }
            }

            // Reached only after the checks above, so SelectedItems holds at least one item at a
            // non-negative position.
            Janus.Windows.GridEX.GridEXSelectedItemCollection sToc = abJanusGrid1.SelectedItems;
            DataRow drSource = (sToc[0].GetRow().DataRow as DataRowView).Row;
            DataRow drDoc = m_dataSource.Docs.FindByDocID((Int64)drSource["DocID"]);

            // Row actions are not re-enabled here. Any handler that wants them back has to set
            // CanOpen, CanDelete or CanDuplicate itself.
            OnGridSelectionChanged(new DataRowEventArgs(drDoc));

        }

        private void OnGridSelectionChanged(DataRowEventArgs e)
        {
            if (GridSelectionChanged != null)
            {
                GridSelectionChanged(this, e);
            }
        }

        public event EventHandler<DataRowEventArgs> GridSelectionChanged;

        private void abJanusGrid1_DragEnter(object sender, DragEventArgs e)
        {
            // When new items can't be added, Effect is left unchanged, so a drop is normally
            // refused. Only data offered as an Int64 document ID is accepted, and as a link.
            if (CanAddNewItems)
            {

                if (e.Data.GetDataPresent(typeof(Int64)))
                {
                    e.Effect = DragDropEffects.Link;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        private void abJanusGrid1_DragDrop(object sender, DragEventArgs e)
        {
            // Throws if the data is not an Int64. The ID itself is not used, because the host
            // reads it again from the DragEventArgs.
            Int64 lngDocID = (Int64)e.Data.GetData(typeof(Int64));
            OnDropExistingDoc(e);
        }

        /// <summary>
        /// Tasks use DocTypeEnum.Action, the same type that AddNewTaskClick uses.
        /// </summary>
        private void OpenTemplateManagerForTask(object sender, EventArgs e)
        {
            OnOpenTemplateManager(new SelraNia.Client.Common.EventArgs<DocTypeEnum>(DocTypeEnum.Action));
        }

        private void OpenTemplateManagerForMeeting(object sender, EventArgs e)
        {
            OnOpenTemplateManager(new SelraNia.Client.Common.EventArgs<DocTypeEnum>(DocTypeEnum.Meeting));
        }

        private void OpenTemplateManagerForDecision(object sender, EventArgs e)
        {
            OnOpenTemplateManager(new SelraNia.Client.Common.EventArgs<DocTypeEnum>(DocTypeEnum.Decision));
        }

        private void OnOpenTemplateManager(EventArgs<DocTypeEnum> e)
        {
            if (OpenTemplateManager != null)
            {
                OpenTemplateManager(this, e);
            }
        }

        public event EventHandler<SelraNia.Client.Common.EventArgs<DocTypeEnum>> OpenTemplateManager;

        #endregion


        /// <summary>
        /// Shared by every SubDocsPanel in the process, and changed only by
        /// addValuesToColumnItemList.
        /// </summary>
        private static int nonRepeatingRandomNumber = 23452;
        #region Dispose & InitializeComponent
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // ilGridPictures was created with the components container, so disposing the container
            // disposes that image list as well.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and wires the child controls. The grid starts bound to the empty
        /// m_dataSource.Docs. It uses the base panel's BaseContextMenuStrip, which the constructor
        /// rearranges afterwards, and it has AllowDrop set so DragEnter and DragDrop fire. The
        /// split buttons handle ButtonClick, so only a click on the button face raises their Tag-0
        /// request, while the drop-down items get their own handlers in
        /// AddToolStripDropDownButtons. Texts and layout come from the resource file through
        /// ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubDocsPanel));
            Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.abJanusGrid1 = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
            this.m_dataSource = new SelraNia.Common.ClientDataSets.CDocDataSet();
            this.ilGridPictures = new System.Windows.Forms.ImageList(this.components);
            this.iconLabel1 = new SelraNia.Client.UI.CommonControls.IconLabel();
            this.layoutParentDocs = new SelraNia.Client.UI.CommonControls.GradientTableLayoutPanel();
            this.iconLabel2 = new SelraNia.Client.UI.CommonControls.IconLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnNewTask = new System.Windows.Forms.ToolStripSplitButton();
            this.btnNewDecision = new System.Windows.Forms.ToolStripSplitButton();
            this.btnNewMeeting = new System.Windows.Forms.ToolStripSplitButton();
            this.tsbOpenExisting = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnOpen = new System.Windows.Forms.ToolStripButton();
            this.btnRemove = new System.Windows.Forms.ToolStripButton();
            this.btnDuplicate = new System.Windows.Forms.ToolStripButton();
            this.tslblTemplateManager = new System.Windows.Forms.ToolStripLabel();
            this.TSSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiNewTask = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiNewDecision = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiNewMeeting = new System.Windows.Forms.ToolStripMenuItem();
            this.TSSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiDuplicate = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiMarkUnread = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.abJanusGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataSource)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.AccessibleDescription = null;
            this.splitContainer1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackgroundImage = null;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AccessibleDescription = null;
            this.splitContainer1.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.BackgroundImage = null;
            this.splitContainer1.Panel1.Controls.Add(this.abJanusGrid1);
            this.splitContainer1.Panel1.Controls.Add(this.iconLabel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AccessibleDescription = null;
            this.splitContainer1.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackgroundImage = null;
            this.splitContainer1.Panel2.Controls.Add(this.layoutParentDocs);
            this.splitContainer1.Panel2.Controls.Add(this.iconLabel2);
            // 
            // abJanusGrid1
            // 
            this.abJanusGrid1.AccessibleDescription = null;
            this.abJanusGrid1.AccessibleName = null;
            this.abJanusGrid1.AllowDrop = true;
            this.abJanusGrid1.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.True;
            resources.ApplyResources(this.abJanusGrid1, "abJanusGrid1");
            this.abJanusGrid1.BackgroundImage = null;
            this.abJanusGrid1.BlendColor = System.Drawing.Color.White;
            this.abJanusGrid1.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.abJanusGrid1.ColumnAutoResize = true;
            this.abJanusGrid1.DisplayHours = false;
            this.abJanusGrid1.ContextMenuStrip = this.BaseContextMenuStrip;
            this.abJanusGrid1.DataSource = this.m_dataSource.Docs;
            resources.ApplyResources(gridEXLayout1, "gridEXLayout1");
            this.abJanusGrid1.DesignTimeLayout = gridEXLayout1;
            this.abJanusGrid1.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
            this.abJanusGrid1.ImageList = this.ilGridPictures;
            this.abJanusGrid1.GroupByBoxVisible = false;
            this.abJanusGrid1.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
            this.abJanusGrid1.Name = "abJanusGrid1";
            this.abJanusGrid1.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.abJanusGrid1.SelectionChanged += new System.EventHandler(this.abJanusGrid1_SelectionChanged);
            this.abJanusGrid1.DoubleClick += new System.EventHandler(this.abJanusGrid1_DoubleClick);
            this.abJanusGrid1.DragDrop += new System.Windows.Forms.DragEventHandler(this.abJanusGrid1_DragDrop);
            this.abJanusGrid1.DragEnter += new System.Windows.Forms.DragEventHandler(this.abJanusGrid1_DragEnter);
            // 
            // m_dataSource
            // 
            this.m_dataSource.DataSetName = "CDocDataSet";
            this.m_dataSource.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // ilGridPictures
            // 
            this.ilGridPictures.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilGridPictures, "ilGridPictures");
            this.ilGridPictures.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // iconLabel1
            // 
            this.iconLabel1.AccessibleDescription = null;
            this.iconLabel1.AccessibleName = null;
            resources.ApplyResources(this.iconLabel1, "iconLabel1");
            this.iconLabel1.BackgroundBorderStyle = SelraNia.Client.UI.CommonControls.BackgroundBorderStyleEnum.None;
            this.iconLabel1.BackgroundImage = null;
            this.iconLabel1.BackGroundStyle = SelraNia.Client.UI.CommonControls.BackgroundStyleEnum.Gradient;
            this.iconLabel1.DistanceFromImage = 4;
            this.iconLabel1.ForeColor = System.Drawing.Color.White;
            this.iconLabel1.FullHeightBackground = true;
            this.iconLabel1.HoverBackColor = System.Drawing.SystemColors.Info;
            this.iconLabel1.HoverChangeColor = false;
            this.iconLabel1.HoverTextColor = System.Drawing.Color.Black;
            this.iconLabel1.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.SubItems;
            this.iconLabel1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.iconLabel1.LineColor = System.Drawing.Color.Transparent;
            this.iconLabel1.Name = "iconLabel1";
            this.iconLabel1.TextBackColor = System.Drawing.Color.Transparent;
            this.iconLabel1.TextColor = System.Drawing.SystemColors.HotTrack;
            this.iconLabel1.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // layoutParentDocs
            // 
            this.layoutParentDocs.AccessibleDescription = null;
            this.layoutParentDocs.AccessibleName = null;
            resources.ApplyResources(this.layoutParentDocs, "layoutParentDocs");
            this.layoutParentDocs.BackColor = System.Drawing.Color.Transparent;
            this.layoutParentDocs.BackgroundImage = null;
            this.layoutParentDocs.EndColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.layoutParentDocs.Name = "layoutParentDocs";
            this.layoutParentDocs.StartColor = System.Drawing.Color.White;
            // 
            // iconLabel2
            // 
            this.iconLabel2.AccessibleDescription = null;
            this.iconLabel2.AccessibleName = null;
            resources.ApplyResources(this.iconLabel2, "iconLabel2");
            this.iconLabel2.BackgroundBorderStyle = SelraNia.Client.UI.CommonControls.BackgroundBorderStyleEnum.None;
            this.iconLabel2.BackgroundImage = null;
            this.iconLabel2.BackGroundStyle = SelraNia.Client.UI.CommonControls.BackgroundStyleEnum.Gradient;
            this.iconLabel2.DistanceFromImage = 4;
            this.iconLabel2.ForeColor = System.Drawing.Color.White;
            this.iconLabel2.FullHeightBackground = true;
            this.iconLabel2.HoverBackColor = System.Drawing.SystemColors.Info;
            this.iconLabel2.HoverChangeColor = false;
            this.iconLabel2.HoverTextColor = System.Drawing.Color.Black;
            this.iconLabel2.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.SubItems;
            this.iconLabel2.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.iconLabel2.LineColor = System.Drawing.Color.Transparent;
            this.iconLabel2.Name = "iconLabel2";
            this.iconLabel2.TextBackColor = System.Drawing.Color.Transparent;
            this.iconLabel2.TextColor = System.Drawing.SystemColors.HotTrack;
            this.iconLabel2.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // toolStrip1
            // 
            this.toolStrip1.AccessibleDescription = null;
            this.toolStrip1.AccessibleName = null;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackgroundImage = null;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNewTask,
            this.btnNewDecision,
            this.btnNewMeeting,
            this.tsbOpenExisting,
            this.toolStripSeparator2,
            this.btnOpen,
            this.btnRemove,
            this.btnDuplicate,
            this.tslblTemplateManager});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnNewTask
            // 
            this.btnNewTask.AccessibleDescription = null;
            this.btnNewTask.AccessibleName = null;
            resources.ApplyResources(this.btnNewTask, "btnNewTask");
            this.btnNewTask.BackgroundImage = null;
            this.btnNewTask.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Task;
            this.btnNewTask.Name = "btnNewTask";
            this.btnNewTask.ButtonClick += new System.EventHandler(this.AddNewTaskClick);
            // 
            // btnNewDecision
            // 
            this.btnNewDecision.AccessibleDescription = null;
            this.btnNewDecision.AccessibleName = null;
            resources.ApplyResources(this.btnNewDecision, "btnNewDecision");
            this.btnNewDecision.BackgroundImage = null;
            this.btnNewDecision.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Decision;
            this.btnNewDecision.Name = "btnNewDecision";
            this.btnNewDecision.ButtonClick += new System.EventHandler(this.AddNewDecisionClick);
            // 
            // btnNewMeeting
            // 
            this.btnNewMeeting.AccessibleDescription = null;
            this.btnNewMeeting.AccessibleName = null;
            resources.ApplyResources(this.btnNewMeeting, "btnNewMeeting");
            this.btnNewMeeting.BackgroundImage = null;
            this.btnNewMeeting.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Meeting;
            this.btnNewMeeting.Name = "btnNewMeeting";
            this.btnNewMeeting.ButtonClick += new System.EventHandler(this.AddNewMeetingClick);
            // 
            // tsbOpenExisting
            // 
            this.tsbOpenExisting.AccessibleDescription = null;
            this.tsbOpenExisting.AccessibleName = null;
            resources.ApplyResources(this.tsbOpenExisting, "tsbOpenExisting");
            this.tsbOpenExisting.BackgroundImage = null;
            this.tsbOpenExisting.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.SubItems;
            this.tsbOpenExisting.Name = "tsbOpenExisting";
            this.tsbOpenExisting.Click += new System.EventHandler(this.OpenExistingDoc);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // btnOpen
            // 
            this.btnOpen.AccessibleDescription = null;
            this.btnOpen.AccessibleName = null;
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.BackgroundImage = null;
            this.btnOpen.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Open;
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.AccessibleDescription = null;
            this.btnRemove.AccessibleName = null;
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.BackgroundImage = null;
            this.btnRemove.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.SubItems;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnDuplicate
            // 
            this.btnDuplicate.AccessibleDescription = null;
            this.btnDuplicate.AccessibleName = null;
            resources.ApplyResources(this.btnDuplicate, "btnDuplicate");
            this.btnDuplicate.BackgroundImage = null;
            this.btnDuplicate.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Copy;
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
            // 
            // tslblTemplateManager
            // 
            this.tslblTemplateManager.AccessibleDescription = null;
            this.tslblTemplateManager.AccessibleName = null;
            resources.ApplyResources(this.tslblTemplateManager, "tslblTemplateManager");
            this.tslblTemplateManager.BackgroundImage = null;
            this.tslblTemplateManager.Name = "tslblTemplateManager";
            // 
            // TSSeparator2
            // 
            this.TSSeparator2.AccessibleDescription = null;
            this.TSSeparator2.AccessibleName = null;
            resources.ApplyResources(this.TSSeparator2, "TSSeparator2");
            this.TSSeparator2.Name = "TSSeparator2";
            // 
            // cmiNewTask
            // 
            this.cmiNewTask.AccessibleDescription = null;
            this.cmiNewTask.AccessibleName = null;
            resources.ApplyResources(this.cmiNewTask, "cmiNewTask");
            this.cmiNewTask.BackgroundImage = null;
            this.cmiNewTask.Name = "cmiNewTask";
            this.cmiNewTask.ShortcutKeyDisplayString = null;
            this.cmiNewTask.Click += new System.EventHandler(this.AddNewTaskClick);
            // 
            // cmiNewDecision
            // 
            this.cmiNewDecision.AccessibleDescription = null;
            this.cmiNewDecision.AccessibleName = null;
            resources.ApplyResources(this.cmiNewDecision, "cmiNewDecision");
            this.cmiNewDecision.BackgroundImage = null;
            this.cmiNewDecision.Name = "cmiNewDecision";
            this.cmiNewDecision.ShortcutKeyDisplayString = null;
            this.cmiNewDecision.Click += new System.EventHandler(this.AddNewDecisionClick);
            // 
            // cmiNewMeeting
            // 
            this.cmiNewMeeting.AccessibleDescription = null;
            this.cmiNewMeeting.AccessibleName = null;
            resources.ApplyResources(this.cmiNewMeeting, "cmiNewMeeting");
            this.cmiNewMeeting.BackgroundImage = null;
            this.cmiNewMeeting.Name = "cmiNewMeeting";
            this.cmiNewMeeting.ShortcutKeyDisplayString = null;
            this.cmiNewMeeting.Click += new System.EventHandler(this.AddNewMeetingClick);
            // 
            // TSSeparator3
            // 
            this.TSSeparator3.AccessibleDescription = null;
            this.TSSeparator3.AccessibleName = null;
            resources.ApplyResources(this.TSSeparator3, "TSSeparator3");
            this.TSSeparator3.Name = "TSSeparator3";
            // 
            // cmiDuplicate
            // 
            this.cmiDuplicate.AccessibleDescription = null;
            this.cmiDuplicate.AccessibleName = null;
            resources.ApplyResources(this.cmiDuplicate, "cmiDuplicate");
            this.cmiDuplicate.BackgroundImage = null;
            this.cmiDuplicate.Name = "cmiDuplicate";
            this.cmiDuplicate.ShortcutKeyDisplayString = null;
            this.cmiDuplicate.Click += new System.EventHandler(this.cmiDuplicate_Click);
            // 
            // cmiMarkUnread
            // 
            this.cmiMarkUnread.AccessibleDescription = null;
            this.cmiMarkUnread.AccessibleName = null;
            resources.ApplyResources(this.cmiMarkUnread, "cmiMarkUnread");
            this.cmiMarkUnread.BackgroundImage = null;
            this.cmiMarkUnread.Name = "cmiMarkUnread";
            this.cmiMarkUnread.ShortcutKeyDisplayString = null;
            // 
            // SubDocsPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "SubDocsPanel";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.abJanusGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataSource)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
