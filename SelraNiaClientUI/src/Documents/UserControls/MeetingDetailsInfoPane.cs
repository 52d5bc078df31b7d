using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.UI.Documents.UserControls
{
    /// <summary>
    /// The meeting's start and end time, bound to the first Docs row of the meeting's data set.
    /// </summary>
    public class MeetingDetailsInfoPane : BaseUserControl
    {
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblStart;
        private Label lblEnd;
        private ABDateTimeCalendarCombo datePickerStart;
        private ABDateTimeCalendarCombo datePickerEnd;

        public MeetingDetailsInfoPane()
        {
            InitializeComponent();
        }

        public override void Bind(object dataSource)
        {
            base.Bind(dataSource);
            CDocDataSet dataSet = dataSource as CDocDataSet;
            if (dataSet == null)
                return;

            ClearBinding();
            this.datePickerStart.DataBindings.Add("BindableValue", dataSet, "Docs.StartDate");
            this.datePickerEnd.DataBindings.Add("BindableValue", dataSet, "Docs.EndDate");
        }

        /// <summary>
        /// The times can be changed only by a user who may edit the meeting (first Docs row).
        /// </summary>
        public void ControlsAuthorization(CDocDataSet.DocsDataTable docs)
        {
            bool enabled = docs[0].CanEdit;
            this.datePickerStart.Enabled = enabled;
            this.datePickerEnd.Enabled = enabled;
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblStart = new Label();
            this.lblEnd = new Label();
            this.datePickerStart = new ABDateTimeCalendarCombo();
            this.datePickerEnd = new ABDateTimeCalendarCombo();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            this.lblStart.AutoSize = true;
            this.lblStart.Anchor = AnchorStyles.Left;
            this.lblStart.Name = "lblStart";
            this.lblStart.Text = "Start:";
            this.lblEnd.AutoSize = true;
            this.lblEnd.Anchor = AnchorStyles.Left;
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Text = "End:";
            this.datePickerStart.Dock = DockStyle.Fill;
            this.datePickerStart.Name = "datePickerStart";
            this.datePickerEnd.Dock = DockStyle.Fill;
            this.datePickerEnd.Name = "datePickerEnd";
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Controls.Add(this.lblStart, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.datePickerStart, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblEnd, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.datePickerEnd, 1, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "MeetingDetailsInfoPane";
            this.Size = new Size(300, 60);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
