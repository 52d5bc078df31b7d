/*
 * Provides a document panel whose context menu toggles the group-by box and filter mode of an
 * assigned GridEX and offers New, Open and Delete entries. InitializeComponent builds the menu and
 * wires each item's Click to a private handler, which calls a protected method. The grid toggles
 * act on GridControl, while the New, Open and Delete methods are empty virtual hooks for derived
 * panels to override.
 */
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Resources.Binaries.Resx;
using static SelraNia.Client.Resources.Graphics.ImagesByContext;
using Janus.Windows.GridEX;

namespace SelraNia.Client.UI.Documents.UserControls
{
    public class BaseTabularDocPanel : BaseDocPanel
    {
        public BaseTabularDocPanel()
        {
            InitializeComponent();

            // Set the ContextMenuStrip images after InitializeComponent so we do not have to edit the resx file
            cmiNew.Image = ToolbarIcons16x16.New;
            cmiOpen.Image = ToolbarIcons16x16.Open;
            cmiDelete.Image = ToolbarIcons16x16.Delete;
        }

        /// <summary>
        /// Not set in this class; it must be assigned before the group-by or filter items are
        /// clicked, since both toggles dereference it without a check.
        /// </summary>
        public GridEX GridControl { get; set; }

        /// <summary>
        /// The components container owns the context menu strip, so disposing it also releases the
        /// menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// MergeIndex values 200 to 700 order the items when this menu is merged with another
        /// strip; the group-by item uses Replace while the others Insert.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseTabularDocPanel));
            this.BaseContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmiGroupByBox = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiFilterMode = new System.Windows.Forms.ToolStripMenuItem();
            this.TSSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.cmiNew = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.BaseContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // BaseContextMenuStrip
            // 
            resources.ApplyResources(this.BaseContextMenuStrip, "BaseContextMenuStrip");
            this.BaseContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiGroupByBox,
            this.cmiFilterMode,
            this.TSSeparator,
            this.cmiNew,
            this.cmiOpen,
            this.cmiDelete});
            this.BaseContextMenuStrip.Name = "contextMenuStrip1";
            // 
            // cmiGroupByBox
            // 
            this.cmiGroupByBox.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Group;
            this.cmiGroupByBox.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.cmiGroupByBox.MergeIndex = 700;
            this.cmiGroupByBox.Name = "cmiGroupByBox";
            resources.ApplyResources(this.cmiGroupByBox, "cmiGroupByBox");
            this.cmiGroupByBox.Click += new System.EventHandler(this.cmiGroupByBox_Click);
            // 
            // cmiFilterMode
            // 
            this.cmiFilterMode.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Filter;
            this.cmiFilterMode.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.cmiFilterMode.MergeIndex = 200;
            this.cmiFilterMode.Name = "cmiFilterMode";
            resources.ApplyResources(this.cmiFilterMode, "cmiFilterMode");
            this.cmiFilterMode.Click += new System.EventHandler(this.cmiFilterMode_Click);
            // 
            // TSSeparator
            // 
            this.TSSeparator.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.TSSeparator.MergeIndex = 300;
            this.TSSeparator.Name = "TSSeparator";
            this.TSSeparator.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            resources.ApplyResources(this.TSSeparator, "TSSeparator");
            // 
            // cmiNew
            // 
            this.cmiNew.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.DocumentPlainNew;
            this.cmiNew.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.cmiNew.MergeIndex = 400;
            this.cmiNew.Name = "cmiNew";
            resources.ApplyResources(this.cmiNew, "cmiNew");
            this.cmiNew.Click += new System.EventHandler(this.cmiNew_Click);
            // 
            // cmiOpen
            // 
            this.cmiOpen.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Open;
            this.cmiOpen.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.cmiOpen.MergeIndex = 500;
            this.cmiOpen.Name = "cmiOpen";
            resources.ApplyResources(this.cmiOpen, "cmiOpen");
            this.cmiOpen.Click += new System.EventHandler(this.cmiOpen_Click);
            // 
            // cmiDelete
            // 
            this.cmiDelete.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.Outlook16x16Icons.Delete;
            this.cmiDelete.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.cmiDelete.MergeIndex = 600;
            this.cmiDelete.Name = "cmiDelete";
            resources.ApplyResources(this.cmiDelete, "cmiDelete");
            this.cmiDelete.Click += new System.EventHandler(this.cmiDelete_Click);
            // 
            // BaseTabularDocPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "BaseTabularDocPanel";
            this.BaseContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Change the GroupByBoxStatus and change the Check property of the cmiGroupByBox
        /// </summary>
        protected void cmiChangeGroupBoxStatus()
        {
            // Both values are flipped rather than copied, so the check mark matches the grid only
            // if the two started in step.
            GridControl.GroupByBoxVisible = !GridControl.GroupByBoxVisible;
            cmiGroupByBox.Checked = !cmiGroupByBox.Checked;
        }

        /// <summary>
        /// Change the Grid filter mode and the Check property of the cmiFilterMode
        /// </summary>
        protected void cmiChangeFilterMode()
        {
            // Any mode other than None switches to None, and None switches to Automatic.
            if (GridControl.FilterMode == FilterMode.None)
            {
                GridControl.FilterMode = FilterMode.Automatic;
            }
            else
            {
                GridControl.FilterMode = FilterMode.None;
            }
            cmiFilterMode.Checked = !cmiFilterMode.Checked;
        }

        /// <summary>
        /// Does nothing here; derived panels override these three hooks to handle the New, Open and
        /// Delete items.
        /// </summary>
        protected virtual void cmiNewItem()
        {
        }

        protected virtual void cmiOpenCurrentItem()
        {
        }

        protected virtual void cmiDeleteCurrentItem()
        {
        }

        #region Events of the elements of the ContextMenuStrip
        private void cmiGroupByBox_Click(object sender, System.EventArgs e)
        {
            cmiChangeGroupBoxStatus();
        }

        private void cmiFilterMode_Click(object sender, System.EventArgs e)
        {
            cmiChangeFilterMode();
        }

        private void cmiNew_Click(object sender, System.EventArgs e)
        {
            cmiNewItem();
        }

        private void cmiOpen_Click(object sender, System.EventArgs e)
        {
            cmiOpenCurrentItem();
        }

        private void cmiDelete_Click(object sender, System.EventArgs e)
        {
            cmiDeleteCurrentItem();
        }
        #endregion

        protected ToolStripSeparator TSSeparator;

        protected ToolStripMenuItem cmiGroupByBox;

        protected ToolStripMenuItem cmiFilterMode;

        protected ToolStripMenuItem cmiNew;

        protected ToolStripMenuItem cmiOpen;

        protected ToolStripMenuItem cmiDelete;

        protected ContextMenuStrip BaseContextMenuStrip;

        private IContainer components;

    }
}
