/*
 * A WinForms dialog for setting up a date field, built on the base field dialog with a date
 * editor, a lock check box and a lookup combo. Checking the lock box sets the date editor's
 * default to Int32.MinValue and disables the editor. It also enables the combo, so a value can be
 * picked from the template's enabled text fields, which initLookupValues loads as IDValue items.
 * selectedLookup reports the picked field's ID, or -1 when the box is unchecked. initLookupValues
 * should run before selectedLookup is set, because the setter only searches the items already in
 * the combo.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Client.UI.Templates.UserControls;
using SelraNia.Common.API;
using SelraNia.Common.Types;


namespace SelraNia.Client.UI.Templates.Dialogs
{
    public class DateFieldDialog : FieldDialog
    {
        private CheckBox chkLock;
        private ComboBox cmbLookup;
        private FieldDate fieldDate1;

        public DateFieldDialog()
            : base()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(DateFieldDialog));
            this.fieldDate1 = new FieldDate();
            this.chkLock = new System.Windows.Forms.CheckBox();
            this.cmbLookup = new ComboBox();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.fieldDate1);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            // 
            // ckIsGlobal
            // 
            resources.ApplyResources(this.ckIsGlobal, "ckIsGlobal");
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.cmbLookup);
            this.mainPanel.Controls.Add(this.chkLock);
            this.mainPanel.Controls.SetChildIndex(this.groupBox1, 0);
            this.mainPanel.Controls.SetChildIndex(this.groupBox2, 0);
            this.mainPanel.Controls.SetChildIndex(this.groupBox3, 0);
            this.mainPanel.Controls.SetChildIndex(this.txtDescription, 0);
            this.mainPanel.Controls.SetChildIndex(this.chkLock, 0);
            this.mainPanel.Controls.SetChildIndex(this.cmbLookup, 0);
            // 
            // chkBoxPublic
            // 
            resources.ApplyResources(this.chkBoxPublic, "chkBoxPublic");
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // fieldDate1
            // 
            resources.ApplyResources(this.fieldDate1, "fieldDate1");
            this.fieldDate1.BackColor = System.Drawing.Color.Transparent;
            this.fieldDate1.Name = "fieldDate1";
            // 
            // chkLock
            // 
            resources.ApplyResources(this.chkLock, "chkLock");
            this.chkLock.Name = "chkLock";
            this.chkLock.UseVisualStyleBackColor = true;
            this.chkLock.CheckedChanged += new System.EventHandler(this.chkLock_CheckedChanged);
            // 
            // cmbLookup
            // 
            resources.ApplyResources(this.cmbLookup, "cmbLookup");
            this.cmbLookup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLookup.FormattingEnabled = true;
            this.cmbLookup.Name = "cmbLookup";
            // 
            // DateFieldDialog
            // 
            resources.ApplyResources(this, "$this");
            this.IsKeyFieldVisible = true;
            this.Name = "DateFieldDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.groupBox3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        [Browsable(false)]
        public override bool AllowEdit
        {
            set
            {
                base.AllowEdit = value;
                // Passes the edit permission on to the embedded date editor so that both follow
                // the same setting.
                this.fieldDate1.AllowEdit =  value;
            }
        }

        [Browsable(false)]
        public int DefaultValue
        {
            get { return this.fieldDate1.DefaultValue; }
            set { this.fieldDate1.DefaultValue = value; }
        }

        [Browsable(false)]
        public bool ShowLocked
        {
            get
            {
                return this.chkLock.Checked;
            }
            set
            {
                chkLock.Checked = value;
                // The combo's Enabled is set here as well because CheckedChanged fires only when
                // Checked actually changes.
                cmbLookup.Enabled = value;
            }
        }

        [Browsable(false)]
        public long selectedLookup
        {
            get
            {
                long ret = -1;
                try
                {
                    // Gives -1 when the box is unchecked or nothing is selected; a failed cast is
                    // logged and also gives -1.
                    ret = ShowLocked && cmbLookup.SelectedItem != null ?
                         ((IDValue)cmbLookup.SelectedItem).ID : -1;
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Failed getting selected lookup from date field ", ex);
                    ret = -1;
                }
                return ret;
            }
            set
            {

                try
                {
                    // The first item is the fallback. If the list holds IDs 5 and 9 and the value
                    // is 42, item 5 is selected; if the list is empty, the selection is left as it
                    // is. When several items match, the last one wins.
                    IDValue newValue = cmbLookup.Items != null && cmbLookup.Items.Count > 0 ? (IDValue)cmbLookup.Items[0] : null;
                    foreach (object item in cmbLookup.Items)
                    {
                        if (item != null && ((IDValue)item).ID == value)
                        {
                            newValue = (IDValue)item;
                        }
                    }
                    if (newValue != null)
                    {
                        cmbLookup.SelectedItem = newValue;
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Failed setting date field with selected lookup " + value.ToString(), ex);
                    cmbLookup.SelectedItem = null;
                }


            }
        }

        public void initLookupValues(CTemplateDataset.FieldsRow field)
        {
            // Only enabled fields of type TEXT are added, and they are appended to whatever the
            // combo already holds.
            foreach (CTemplateDataset.FieldsRow sourceField in (field.Table.DataSet as CTemplateDataset).Fields)
            {
                if (sourceField != null && sourceField.Enabled)
                {
                    if(sourceField.FieldDataType == FieldDataTypeEnum.TEXT)
                        this.cmbLookup.Items.Add(new IDValue(sourceField.FieldID, sourceField.Name));
                }
            }
            // The combo shows each IDValue's Value member, which holds the field name.
            this.cmbLookup.DisplayMember = "Value";
        }
        
        private void chkLock_CheckedChanged(object sender, EventArgs e)
        {
            if (chkLock.Checked)
            {
                // Unchecking the box later does not restore the earlier default value.
                DefaultValue = Int32.MinValue;
                fieldDate1.Enabled = false;
                cmbLookup.Enabled = true;
            }
            else
            {
                cmbLookup.Enabled = false;
                fieldDate1.Enabled = true;
            }
        }
    }
}
