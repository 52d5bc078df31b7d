using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Client.View.CommonControls.Users;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// The head of the email form: whom the mail goes to, its subject, and whether the mail is also
    /// kept as an update of the item.
    /// </summary>
    public class CDocBasicDetailsEmail : BaseControl, ICDocBindable
    {
        private TableLayoutPanel layout;
        private Label lblTo;
        private Label lblSubject;
        private UsersSelectBox tbTo;
        private TextBox tbSubject;
        private CheckBox chkSaveActivity;

        public CDocBasicDetailsEmail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Whether the mail is also added to the item's updates.
        /// </summary>
        [DefaultValue(false)]
        public bool saveActivity
        {
            get { return chkSaveActivity.Checked; }
            set { chkSaveActivity.Checked = value; }
        }

        [DefaultValue(true)]
        public bool EnableActivity
        {
            get { return chkSaveActivity.Enabled; }
            set { chkSaveActivity.Enabled = value; }
        }

        /// <summary>
        /// The recipient box is a child control and is bound with the form's other children.
        /// </summary>
        public void DataBind(long userID, CDocDataSet data, CTemplateDataset templateDataSet)
        {
            tbSubject.Text = data.PrimaryDoc.Subject;
        }

        public void UndoDataBind()
        {
        }

        private void InitializeComponent()
        {
            this.layout = new TableLayoutPanel();
            this.lblTo = new Label { Text = "To:", AutoSize = true, Anchor = AnchorStyles.Left };
            this.lblSubject = new Label { Text = "Subject:", AutoSize = true, Anchor = AnchorStyles.Left };
            this.tbTo = new UsersSelectBox();
            this.tbSubject = new TextBox();
            this.chkSaveActivity = new CheckBox();
            this.layout.SuspendLayout();
            this.SuspendLayout();
            this.tbTo.Name = "tbTo";
            this.tbTo.Dock = DockStyle.Fill;
            this.tbTo.Role = DocRightsEnum.RECIPIENT;
            this.tbTo.SelectionMode = UserSelectionMode.MultipleUsers;
            this.tbSubject.Name = "tbSubject";
            this.tbSubject.Dock = DockStyle.Fill;
            this.tbSubject.ReadOnly = true;
            this.chkSaveActivity.AutoSize = true;
            this.chkSaveActivity.Name = "chkSaveActivity";
            this.chkSaveActivity.Text = "Save the mail as an update";
            this.layout.ColumnCount = 2;
            this.layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layout.Dock = DockStyle.Fill;
            this.layout.Name = "layout";
            this.layout.Controls.Add(this.lblTo, 0, 0);
            this.layout.Controls.Add(this.tbTo, 1, 0);
            this.layout.Controls.Add(this.lblSubject, 0, 1);
            this.layout.Controls.Add(this.tbSubject, 1, 1);
            this.layout.Controls.Add(this.chkSaveActivity, 1, 2);
            this.layout.RowCount = 3;
            this.Controls.Add(this.layout);
            this.Name = "CDocBasicDetailsEmail";
            this.Size = new System.Drawing.Size(400, 80);
            this.layout.ResumeLayout(false);
            this.layout.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
