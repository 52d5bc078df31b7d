using System;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.View.CustomFieldsControls
{
    /// <summary>
    /// A yes/no field: the check box keeps IntValue at 1 or 0 and FieldDisplayString at Yes or No.
    /// </summary>
    public class BooleanTypeFieldControl : BaseTypeFieldControl, ICDocBindable
    {
        private CheckBox checkBox1;

        public BooleanTypeFieldControl()
        {
            InitializeComponent();
        }

        public override string Text
        {
            get { return checkBox1.Text; }
            set
            {
                checkBox1.Text = value;
                if (m_Mandatory)
                    checkBox1.Font = new System.Drawing.Font(checkBox1.Font, System.Drawing.FontStyle.Bold);
            }
        }

        public override void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            base.DataBind(userID, data, template);
            checkBox1.Checked = !CustomFieldRow.IsIntValueNull() && CustomFieldRow.IntValue == 1;
            janusSuperTip1.SetSuperTip(checkBox1, settings);
            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);
        }

        public void UndoDataBind()
        {
            checkBox1.CheckedChanged -= new EventHandler(checkBox1_CheckedChanged);
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            CustomFieldRow.IntValue = checkBox1.Checked ? 1 : 0;
            CustomFieldRow.FieldDisplayString = checkBox1.Checked ? Captions.Yes : Captions.No;
        }

        protected override void DefaultClick_Click(object sender, EventArgs e)
        {
            if (CustomFieldRow != null)
            {
                long templateId = DataSet != null && DataSet.PrimaryDoc != null ? DataSet.PrimaryDoc.CustomTemplateID : 0;
                ClientProxy.Instance.LocalStorageAPI.Write(CustomCommandsHelper.GetPersonalDefaultValueKey(CustomFieldRow.FieldID, templateId, UserId), checkBox1.Checked ? "1" : "0");
            }
        }

        private void InitializeComponent()
        {
            this.checkBox1 = new CheckBox();
            this.SuspendLayout();
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(3, 3);
            this.checkBox1.Name = "checkBox1";
            this.Controls.Add(this.checkBox1);
            this.Name = "BooleanTypeFieldControl";
            this.Size = new System.Drawing.Size(193, 24);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
