/*
 * Lets the user pick attachments from a grid showing each attachment's icon and name with a
 * checkbox, under a gray first row whose checkbox sets or clears all of them. The constructor
 * fills the rows and records which AttachID sits at each row index; btnOK_Click walks the
 * checkboxes and exposes the chosen IDs through AttachmentsToDuplicate, which stays null until OK
 * is clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.View.Helpers;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.View.Dialogs
{
    public class SelectAttachmentsDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Keys are grid row indexes starting at 1, since row 0 is the select-all row; three
        /// attachments give keys 1, 2 and 3.
        /// </summary>
        private Dictionary<int, long> attachmentsIDByPos;
        private List<long> attachmentsToDuplicate;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private Janus.Windows.EditControls.UIButton btnOK;
        private Janus.Windows.EditControls.UIButton btnCancel;
        private System.Windows.Forms.DataGridView AttachmentGrid;
        private System.Windows.Forms.DataGridViewImageColumn ImageCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameCol;
        public List<long> AttachmentsToDuplicate
        {
            get { return attachmentsToDuplicate; }
        }


        public SelectAttachmentsDialog(CDocDataSet.AttachmentsDataTable attachmentsData)
        {
            this.InitializeComponent();
            attachmentsIDByPos = new Dictionary<int, long>();
            System.Drawing.Icon icon = null;
            int pos = 1;

            AttachmentGrid.Rows.Add(new object[] { null, Properties.Resources.AttachmentName });
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.BackColor = System.Drawing.Color.DarkGray;
            // A null NullValue makes the first row's empty image cell draw blank instead of the
            // image column's default placeholder.
            style.NullValue = null;
            AttachmentGrid.Rows[0].DefaultCellStyle = style;

            foreach (CDocDataSet.AttachmentsRow rw in attachmentsData)
            {
                // URL attachments get the shared URL icon; others get a 16x16 icon looked up from
                // the name, with the LINK type passed as a flag.
                if (rw.AttachType == (int)SelraNia.Common.Types.AttachmentTypeEnum.URL)
                    icon = ImageAssociation.GetUrlIcon();
                else
                    icon = ImageAssociation.ExtractAssociatedIcon(rw.Name, new System.Drawing.Size(16, 16), (rw.AttachType == (int)SelraNia.Common.Types.AttachmentTypeEnum.LINK));
                AttachmentGrid.Rows.Add(new object[] { icon, rw.BindableName });
                attachmentsIDByPos.Add(pos++, rw.AttachID);
            }
            if (AttachmentGrid.Rows.Count > 1)
                AttachmentGrid.CurrentCell = AttachmentGrid.Rows[1].Cells[1]; 

            // Added after the designer's image and name columns, this column has index 2, the
            // index the click handler tests. Every cell starts false so the bool cast in
            // btnOK_Click never unboxes null.
            DataGridViewCheckBoxColumn chkCol = new DataGridViewCheckBoxColumn();
            AttachmentGrid.Columns.Add(chkCol);
            chkCol.HeaderText = String.Empty;
            chkCol.Name = "chk";
            for (int indx = 0; indx < AttachmentGrid.Rows.Count; indx++)
            {
                AttachmentGrid.Rows[indx].Cells["chk"].Value = false;
            }
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            attachmentsToDuplicate = new List<long>();
            // Starts at 1 to skip the select-all row; the button's DialogResult closes the form
            // after this runs.
            for (int indx = 1; indx < AttachmentGrid.Rows.Count; indx++)
            {
                if ((bool)AttachmentGrid.Rows[indx].Cells["chk"].Value)
                {
                    attachmentsToDuplicate.Add(attachmentsIDByPos[indx]);
                }
            }
        }

        /// <summary>
        /// Wired to CellContentClick. CommitEdit pushes the clicked checkbox's pending state into
        /// its Value before it is read; a click in row 0's checkbox then copies that value to every
        /// row, while clicks on single rows leave row 0 unchanged.
        /// </summary>
        private void AttachmentGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            AttachmentGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            if (e.RowIndex == 0 && e.ColumnIndex == 2)
            {
                object chkValue = AttachmentGrid.Rows[0].Cells["chk"].Value;
                for (int indx = 1; indx < AttachmentGrid.Rows.Count; indx++)
                {
                    AttachmentGrid.Rows[indx].Cells["chk"].Value = chkValue;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// ---NOTE: The following procedure is required by the Windows Form Designer.
        ///---It can be modified using the Windows Form Designer.  
        ///---Do not modify it using the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectAttachmentsDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new Janus.Windows.EditControls.UIButton();
            this.btnCancel = new Janus.Windows.EditControls.UIButton();
            this.AttachmentGrid = new System.Windows.Forms.DataGridView();
            this.ImageCol = new System.Windows.Forms.DataGridViewImageColumn();
            this.NameCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.AttachmentGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // AttachmentGrid
            // 
            resources.ApplyResources(this.AttachmentGrid, "AttachmentGrid");
            this.AttachmentGrid.AllowUserToAddRows = false;
            this.AttachmentGrid.AllowUserToDeleteRows = false;
            this.AttachmentGrid.AllowUserToResizeColumns = false;
            this.AttachmentGrid.AllowUserToResizeRows = false;
            this.AttachmentGrid.BackgroundColor = System.Drawing.Color.FromArgb(222, 237, 253);
            this.AttachmentGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.AttachmentGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.AttachmentGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.AttachmentGrid.ColumnHeadersVisible = false;
            this.AttachmentGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ImageCol,
            this.NameCol});
            this.AttachmentGrid.GridColor = System.Drawing.Color.FromArgb(222, 237, 253);
            this.AttachmentGrid.MultiSelect = false;
            this.AttachmentGrid.Name = "AttachmentGrid";
            this.AttachmentGrid.RowHeadersVisible = false;
            this.AttachmentGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.AttachmentGrid_CellValueChanged);
            // 
            // ImageCol
            // 
            this.ImageCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ImageCol.FillWeight = 10F;
            resources.ApplyResources(this.ImageCol, "ImageCol");
            this.ImageCol.Name = "ImageCol";
            this.ImageCol.ReadOnly = true;
            // 
            // NameCol
            // 
            this.NameCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NameCol.FillWeight = 80F;
            resources.ApplyResources(this.NameCol, "NameCol");
            this.NameCol.Name = "NameCol";
            this.NameCol.ReadOnly = true;
            this.NameCol.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.NameCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SelectAttachmentsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(222, 237, 253);
            this.ControlBox = false;
            this.Controls.Add(this.AttachmentGrid);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectAttachmentsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.AttachmentGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
