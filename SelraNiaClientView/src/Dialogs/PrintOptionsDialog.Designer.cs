namespace SelraNia.Client.View.Dialogs
{
	partial class PrintOptionsDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintOptionsDialog));
            this.grpItem = new Janus.Windows.EditControls.UIGroupBox();
            this.labelItemLatestUpdates = new System.Windows.Forms.Label();
            this.ItemNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ItemResponseFieldsCheckBox = new Janus.Windows.EditControls.UICheckBox();
            this.ItemAttributesCheckBox = new Janus.Windows.EditControls.UICheckBox();
            this.ItemAttacmentsCheckBox = new Janus.Windows.EditControls.UICheckBox();
            this.ItemLatestUpdatesCheckBox = new Janus.Windows.EditControls.UICheckBox();
            this.grpSubItems = new Janus.Windows.EditControls.UIGroupBox();
            this.SubItemsResponseFieldsCheckBox = new Janus.Windows.EditControls.UICheckBox();
            this.SubItemsAttributesCheckBox = new Janus.Windows.EditControls.UICheckBox();
            this.labelSubItemsLatestUpdates = new System.Windows.Forms.Label();
            this.SubItemsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.SubItemsLatestUpdatesCheckBox = new Janus.Windows.EditControls.UICheckBox();
            this.SubItemsDisplayCheckBox = new Janus.Windows.EditControls.UICheckBox();
            this.btnOk = new Janus.Windows.EditControls.UIButton();
            this.btnCancel = new Janus.Windows.EditControls.UIButton();
            this.btnPrint = new Janus.Windows.EditControls.UIButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpItem)).BeginInit();
            this.grpItem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ItemNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSubItems)).BeginInit();
            this.grpSubItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SubItemsNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // grpItem
            // 
            this.grpItem.AccessibleDescription = null;
            this.grpItem.AccessibleName = null;
            resources.ApplyResources(this.grpItem, "grpItem");
            this.grpItem.BackgroundImage = null;
            this.grpItem.Controls.Add(this.labelItemLatestUpdates);
            this.grpItem.Controls.Add(this.ItemNumericUpDown);
            this.grpItem.Controls.Add(this.ItemResponseFieldsCheckBox);
            this.grpItem.Controls.Add(this.ItemAttributesCheckBox);
            this.grpItem.Controls.Add(this.ItemAttacmentsCheckBox);
            this.grpItem.Controls.Add(this.ItemLatestUpdatesCheckBox);
            this.grpItem.Font = null;
            this.grpItem.Icon = null;
            this.grpItem.Image = null;
            this.grpItem.Name = "grpItem";
            // 
            // labelItemLatestUpdates
            // 
            this.labelItemLatestUpdates.AccessibleDescription = null;
            this.labelItemLatestUpdates.AccessibleName = null;
            resources.ApplyResources(this.labelItemLatestUpdates, "labelItemLatestUpdates");
            this.labelItemLatestUpdates.Font = null;
            this.labelItemLatestUpdates.Name = "labelItemLatestUpdates";
            // 
            // ItemNumericUpDown
            // 
            this.ItemNumericUpDown.AccessibleDescription = null;
            this.ItemNumericUpDown.AccessibleName = null;
            resources.ApplyResources(this.ItemNumericUpDown, "ItemNumericUpDown");
            this.ItemNumericUpDown.Font = null;
            this.ItemNumericUpDown.Name = "ItemNumericUpDown";
            // 
            // ItemResponseFieldsCheckBox
            // 
            this.ItemResponseFieldsCheckBox.AccessibleDescription = null;
            this.ItemResponseFieldsCheckBox.AccessibleName = null;
            resources.ApplyResources(this.ItemResponseFieldsCheckBox, "ItemResponseFieldsCheckBox");
            this.ItemResponseFieldsCheckBox.BackgroundImage = null;
            this.ItemResponseFieldsCheckBox.Font = null;
            this.ItemResponseFieldsCheckBox.Icon = null;
            this.ItemResponseFieldsCheckBox.Image = null;
            this.ItemResponseFieldsCheckBox.Name = "ItemResponseFieldsCheckBox";
            // 
            // ItemAttributesCheckBox
            // 
            this.ItemAttributesCheckBox.AccessibleDescription = null;
            this.ItemAttributesCheckBox.AccessibleName = null;
            resources.ApplyResources(this.ItemAttributesCheckBox, "ItemAttributesCheckBox");
            this.ItemAttributesCheckBox.BackgroundImage = null;
            this.ItemAttributesCheckBox.Font = null;
            this.ItemAttributesCheckBox.Icon = null;
            this.ItemAttributesCheckBox.Image = null;
            this.ItemAttributesCheckBox.Name = "ItemAttributesCheckBox";
            // 
            // ItemAttacmentsCheckBox
            // 
            this.ItemAttacmentsCheckBox.AccessibleDescription = null;
            this.ItemAttacmentsCheckBox.AccessibleName = null;
            resources.ApplyResources(this.ItemAttacmentsCheckBox, "ItemAttacmentsCheckBox");
            this.ItemAttacmentsCheckBox.BackgroundImage = null;
            this.ItemAttacmentsCheckBox.Font = null;
            this.ItemAttacmentsCheckBox.Icon = null;
            this.ItemAttacmentsCheckBox.Image = null;
            this.ItemAttacmentsCheckBox.Name = "ItemAttacmentsCheckBox";
            // 
            // ItemLatestUpdatesCheckBox
            // 
            this.ItemLatestUpdatesCheckBox.AccessibleDescription = null;
            this.ItemLatestUpdatesCheckBox.AccessibleName = null;
            resources.ApplyResources(this.ItemLatestUpdatesCheckBox, "ItemLatestUpdatesCheckBox");
            this.ItemLatestUpdatesCheckBox.BackgroundImage = null;
            this.ItemLatestUpdatesCheckBox.Font = null;
            this.ItemLatestUpdatesCheckBox.Icon = null;
            this.ItemLatestUpdatesCheckBox.Image = null;
            this.ItemLatestUpdatesCheckBox.Name = "ItemLatestUpdatesCheckBox";
            this.ItemLatestUpdatesCheckBox.CheckedChanged += new System.EventHandler(this.ItemLatestUpdatesCheckBox_CheckedChanged);
            // 
            // grpSubItems
            // 
            this.grpSubItems.AccessibleDescription = null;
            this.grpSubItems.AccessibleName = null;
            resources.ApplyResources(this.grpSubItems, "grpSubItems");
            this.grpSubItems.BackgroundImage = null;
            this.grpSubItems.Controls.Add(this.SubItemsResponseFieldsCheckBox);
            this.grpSubItems.Controls.Add(this.SubItemsAttributesCheckBox);
            this.grpSubItems.Controls.Add(this.labelSubItemsLatestUpdates);
            this.grpSubItems.Controls.Add(this.SubItemsNumericUpDown);
            this.grpSubItems.Controls.Add(this.SubItemsLatestUpdatesCheckBox);
            this.grpSubItems.Controls.Add(this.SubItemsDisplayCheckBox);
            this.grpSubItems.Font = null;
            this.grpSubItems.Icon = null;
            this.grpSubItems.Image = null;
            this.grpSubItems.Name = "grpSubItems";
            // 
            // SubItemsResponseFieldsCheckBox
            // 
            this.SubItemsResponseFieldsCheckBox.AccessibleDescription = null;
            this.SubItemsResponseFieldsCheckBox.AccessibleName = null;
            resources.ApplyResources(this.SubItemsResponseFieldsCheckBox, "SubItemsResponseFieldsCheckBox");
            this.SubItemsResponseFieldsCheckBox.BackgroundImage = null;
            this.SubItemsResponseFieldsCheckBox.Font = null;
            this.SubItemsResponseFieldsCheckBox.Icon = null;
            this.SubItemsResponseFieldsCheckBox.Image = null;
            this.SubItemsResponseFieldsCheckBox.Name = "SubItemsResponseFieldsCheckBox";
            // 
            // SubItemsAttributesCheckBox
            // 
            this.SubItemsAttributesCheckBox.AccessibleDescription = null;
            this.SubItemsAttributesCheckBox.AccessibleName = null;
            resources.ApplyResources(this.SubItemsAttributesCheckBox, "SubItemsAttributesCheckBox");
            this.SubItemsAttributesCheckBox.BackgroundImage = null;
            this.SubItemsAttributesCheckBox.Font = null;
            this.SubItemsAttributesCheckBox.Icon = null;
            this.SubItemsAttributesCheckBox.Image = null;
            this.SubItemsAttributesCheckBox.Name = "SubItemsAttributesCheckBox";
            // 
            // labelSubItemsLatestUpdates
            // 
            this.labelSubItemsLatestUpdates.AccessibleDescription = null;
            this.labelSubItemsLatestUpdates.AccessibleName = null;
            resources.ApplyResources(this.labelSubItemsLatestUpdates, "labelSubItemsLatestUpdates");
            this.labelSubItemsLatestUpdates.Font = null;
            this.labelSubItemsLatestUpdates.Name = "labelSubItemsLatestUpdates";
            // 
            // SubItemsNumericUpDown
            // 
            this.SubItemsNumericUpDown.AccessibleDescription = null;
            this.SubItemsNumericUpDown.AccessibleName = null;
            resources.ApplyResources(this.SubItemsNumericUpDown, "SubItemsNumericUpDown");
            this.SubItemsNumericUpDown.Font = null;
            this.SubItemsNumericUpDown.Name = "SubItemsNumericUpDown";
            // 
            // SubItemsLatestUpdatesCheckBox
            // 
            this.SubItemsLatestUpdatesCheckBox.AccessibleDescription = null;
            this.SubItemsLatestUpdatesCheckBox.AccessibleName = null;
            resources.ApplyResources(this.SubItemsLatestUpdatesCheckBox, "SubItemsLatestUpdatesCheckBox");
            this.SubItemsLatestUpdatesCheckBox.BackgroundImage = null;
            this.SubItemsLatestUpdatesCheckBox.Font = null;
            this.SubItemsLatestUpdatesCheckBox.Icon = null;
            this.SubItemsLatestUpdatesCheckBox.Image = null;
            this.SubItemsLatestUpdatesCheckBox.Name = "SubItemsLatestUpdatesCheckBox";
            this.SubItemsLatestUpdatesCheckBox.CheckedChanged += new System.EventHandler(this.SubItemsLatestUpdatesCheckBox_CheckedChanged);
            // 
            // SubItemsDisplayCheckBox
            // 
            this.SubItemsDisplayCheckBox.AccessibleDescription = null;
            this.SubItemsDisplayCheckBox.AccessibleName = null;
            resources.ApplyResources(this.SubItemsDisplayCheckBox, "SubItemsDisplayCheckBox");
            this.SubItemsDisplayCheckBox.BackgroundImage = null;
            this.SubItemsDisplayCheckBox.Font = null;
            this.SubItemsDisplayCheckBox.Icon = null;
            this.SubItemsDisplayCheckBox.Image = null;
            this.SubItemsDisplayCheckBox.Name = "SubItemsDisplayCheckBox";
            this.SubItemsDisplayCheckBox.CheckedChanged += new System.EventHandler(this.SubItemsDisplayCheckBox_CheckedChanged);
            // 
            // btnOk
            // 
            this.btnOk.AccessibleDescription = null;
            this.btnOk.AccessibleName = null;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.BackgroundImage = null;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Font = null;
            this.btnOk.Name = "btnOk";
            this.btnOk.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // btnPrint
            // 
            this.btnPrint.AccessibleDescription = null;
            this.btnPrint.AccessibleName = null;
            resources.ApplyResources(this.btnPrint, "btnPrint");
            this.btnPrint.BackgroundImage = null;
            this.btnPrint.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnPrint.Font = null;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.btnPrint.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // PrintOptionsDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.BackgroundImage = null;
            this.ControlBox = false;
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.grpSubItems);
            this.Controls.Add(this.grpItem);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintOptionsDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PrintOptionsDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PrintOptionsDialog_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.grpItem)).EndInit();
            this.grpItem.ResumeLayout(false);
            this.grpItem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ItemNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSubItems)).EndInit();
            this.grpSubItems.ResumeLayout(false);
            this.grpSubItems.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SubItemsNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

		#endregion

		private Janus.Windows.EditControls.UIGroupBox grpItem;
		private Janus.Windows.EditControls.UIGroupBox grpSubItems;
		private Janus.Windows.EditControls.UICheckBox ItemLatestUpdatesCheckBox;
		private Janus.Windows.EditControls.UICheckBox ItemResponseFieldsCheckBox;
		private Janus.Windows.EditControls.UICheckBox ItemAttributesCheckBox;
		private Janus.Windows.EditControls.UICheckBox ItemAttacmentsCheckBox;
		private System.Windows.Forms.NumericUpDown ItemNumericUpDown;
		private System.Windows.Forms.Label labelItemLatestUpdates;
		private Janus.Windows.EditControls.UICheckBox SubItemsResponseFieldsCheckBox;
		private Janus.Windows.EditControls.UICheckBox SubItemsAttributesCheckBox;
		private System.Windows.Forms.Label labelSubItemsLatestUpdates;
		private System.Windows.Forms.NumericUpDown SubItemsNumericUpDown;
		private Janus.Windows.EditControls.UICheckBox SubItemsLatestUpdatesCheckBox;
		private Janus.Windows.EditControls.UICheckBox SubItemsDisplayCheckBox;
		private Janus.Windows.EditControls.UIButton btnOk;
		private Janus.Windows.EditControls.UIButton btnCancel;
		private Janus.Windows.EditControls.UIButton btnPrint;
	}
}
