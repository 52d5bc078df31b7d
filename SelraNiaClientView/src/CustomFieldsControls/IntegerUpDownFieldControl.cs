using System;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;

namespace SelraNia.Client.View.CustomFieldsControls
{
    /// <summary>
    /// A labelled whole-number box; the time line uses it for the item's duration.
    /// </summary>
    public class IntegerUpDownFieldControl : BaseTypeFieldControl
    {
        private Label label1;
        private ABIntegerUpDown integerUpDown1;

        public IntegerUpDownFieldControl()
        {
            InitializeComponent();
        }

        public override string Text
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        public int Value
        {
            get { return integerUpDown1.Value; }
            set { integerUpDown1.Value = value; }
        }

        public int Maximum
        {
            get { return (int)integerUpDown1.Maximum; }
            set { integerUpDown1.Maximum = value; }
        }

        public event EventHandler ValueChanged
        {
            add { integerUpDown1.ValueChanged += value; }
            remove { integerUpDown1.ValueChanged -= value; }
        }

        /// <summary>
        /// The value is not stored in a field row; its owner computes and reads it.
        /// </summary>
        public override void DataBind(long userID, SelraNia.Common.ClientDataSets.CDocDataSet data, SelraNia.Common.ClientDataSets.CTemplateDataset template)
        {
            DataBindPartial(userID, data, template);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.integerUpDown1 = new ABIntegerUpDown();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 5);
            this.label1.Name = "label1";
            this.integerUpDown1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.integerUpDown1.Location = new System.Drawing.Point(90, 2);
            this.integerUpDown1.Name = "integerUpDown1";
            this.integerUpDown1.Size = new System.Drawing.Size(100, 20);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.integerUpDown1);
            this.Name = "IntegerUpDownFieldControl";
            this.Size = new System.Drawing.Size(193, 24);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
