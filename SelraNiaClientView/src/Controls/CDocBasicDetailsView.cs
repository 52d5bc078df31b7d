using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.View;
using SelraNia.Client.View.CommonControls.Users;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// The head of the item form: recipients, subject and due date. The subject is written to the
    /// item as it is typed; it can be typed only after Edit.
    /// </summary>
    public class CDocBasicDetailsView : BaseControl, ICDocBasicDetailsView, IEditable
    {
        private TableLayoutPanel layout;
        private Label lblTo;
        private Label lblCc;
        private Label lblSubject;
        private Label lblDue;
        private UsersSelectBox tbTo;
        private UsersSelectBox tbCC;
        private TextBox tbSubject;
        private Label lblDueDate;
        private CDocDataSet m_data;

        /// <summary>
        /// The form shows the type's best practice on this event; the head itself offers no link to
        /// it, the respond editor does.
        /// </summary>
        public event EventHandler ShowBestPractice;

        public CDocBasicDetailsView()
        {
            InitializeComponent();
        }

        #region ICDocBasicDetailsView Members

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IResolvable> To
        {
            get { return tbTo.ResolvedNames; }
            set { tbTo.ResolvedNames = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IResolvable> Cc
        {
            get { return tbCC.ResolvedNames; }
            set { tbCC.ResolvedNames = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Subject
        {
            get { return tbSubject.Text; }
            set { tbSubject.Text = value; }
        }

        /// <summary>
        /// The recipient boxes are child controls and are bound by the form with the others.
        /// </summary>
        public void DataBind(long userID, CDocDataSet data, CTemplateDataset templateDataSet)
        {
            m_data = data;
            tbSubject.DataBindings.Clear();
            tbSubject.DataBindings.Add("Text", data.PrimaryDoc, "Subject", true, DataSourceUpdateMode.OnPropertyChanged);
            tbSubject.ReadOnly = true;
            lblDueDate.Text = Entity.IsNullDate(data.PrimaryDoc.DueDate) ? string.Empty : data.PrimaryDoc.DueDate.ToString("g");
        }

        public void UndoDataBind()
        {
            tbSubject.DataBindings.Clear();
        }

        #endregion

        /// <summary>
        /// Lets the subject be typed; the form calls it when it enters edit mode.
        /// </summary>
        public void Edit(bool isOpenedAsDocumentSubItem)
        {
            tbSubject.ReadOnly = false;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SubjectRightToLeft
        {
            set { tbSubject.RightToLeft = value ? RightToLeft.Yes : RightToLeft.No; }
        }

        /// <summary>
        /// Shows the item's recipients again after users were added to it.
        /// </summary>
        public void RefreshUserDetailsInEditPanel()
        {
            if (m_data != null)
            {
                tbTo.Role = DocRightsEnum.RECIPIENT;
                tbCC.Role = DocRightsEnum.VIEWER;
                tbTo.DataBind(0, m_data, null);
                tbCC.DataBind(0, m_data, null);
            }
        }

        private void InitializeComponent()
        {
            this.layout = new TableLayoutPanel();
            this.lblTo = new Label { Text = "To:", AutoSize = true, Anchor = AnchorStyles.Left };
            this.lblCc = new Label { Text = "Cc:", AutoSize = true, Anchor = AnchorStyles.Left };
            this.lblSubject = new Label { Text = "Subject:", AutoSize = true, Anchor = AnchorStyles.Left };
            this.lblDue = new Label { Text = "Due date:", AutoSize = true, Anchor = AnchorStyles.Left };
            this.tbTo = new UsersSelectBox();
            this.tbCC = new UsersSelectBox();
            this.tbSubject = new TextBox();
            this.lblDueDate = new Label();
            this.layout.SuspendLayout();
            this.SuspendLayout();
            this.tbTo.Name = "tbTo";
            this.tbTo.Height = 24;
            this.tbTo.Dock = DockStyle.Fill;
            this.tbTo.Role = DocRightsEnum.RECIPIENT;
            this.tbTo.SelectionMode = UserSelectionMode.MultipleUsers;
            this.tbCC.Name = "tbCC";
            this.tbCC.Height = 24;
            this.tbCC.Dock = DockStyle.Fill;
            this.tbCC.Role = DocRightsEnum.VIEWER;
            this.tbCC.SelectionMode = UserSelectionMode.MultipleUsers;
            this.tbSubject.Name = "tbSubject";
            this.tbSubject.Dock = DockStyle.Fill;
            this.lblDueDate.Name = "lblDueDate";
            this.lblDueDate.AutoSize = true;
            this.lblDueDate.Anchor = AnchorStyles.Left;
            // Three rows, to fit the form's 82-pixel head: To, Cc, then the subject with the due date
            // at its right.
            this.layout.ColumnCount = 4;
            this.layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.layout.Dock = DockStyle.Fill;
            this.layout.Name = "layout";
            this.layout.Controls.Add(this.lblTo, 0, 0);
            this.layout.Controls.Add(this.tbTo, 1, 0);
            this.layout.SetColumnSpan(this.tbTo, 3);
            this.layout.Controls.Add(this.lblCc, 0, 1);
            this.layout.Controls.Add(this.tbCC, 1, 1);
            this.layout.SetColumnSpan(this.tbCC, 3);
            this.layout.Controls.Add(this.lblSubject, 0, 2);
            this.layout.Controls.Add(this.tbSubject, 1, 2);
            this.layout.Controls.Add(this.lblDue, 2, 2);
            this.layout.Controls.Add(this.lblDueDate, 3, 2);
            this.layout.RowCount = 3;
            for (int row = 0; row < 3; row++)
            {
                this.layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            this.Controls.Add(this.layout);
            this.Name = "CDocBasicDetailsView";
            this.Size = new System.Drawing.Size(446, 82);
            this.layout.ResumeLayout(false);
            this.layout.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
