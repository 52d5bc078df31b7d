using System;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.Presenters.Controls;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Base of the editors in which the user answers an item: a text editor above a send button.
    /// Binding gives the editor its presenter, which adds the answer to the item's updates.
    /// </summary>
    public abstract class BaseRespondEditor : BaseControl, IRespondEditor
    {
        protected Panel panel1;
        protected Button btnSend;
        protected JanusSuperTip janusSuperTip1;
        private RespondEditorPresenter m_presenter;

        public event EventHandler Send;
        public event EventHandler AddActivity;

        protected BaseRespondEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The editor the answer is typed in.
        /// </summary>
        protected abstract IRichTextEditor InnerTextBox { get; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public abstract string RichText { get; set; }

        public abstract void Clear();
        public abstract void SetInputFormat();
        public abstract void EnterInputMode();
        public abstract void SaveClickHereFormat();
        public abstract void SetClickHereFormat();

        public virtual void DataBind(long userID, CDocDataSet data, CTemplateDataset templateDataSet)
        {
            if (m_presenter != null)
            {
                m_presenter.UnregisterEvents();
            }
            m_presenter = new RespondEditorPresenter(userID, this, data);
        }

        public virtual void UndoDataBind()
        {
            if (m_presenter != null)
            {
                m_presenter.UnregisterEvents();
                m_presenter = null;
            }
        }

        /// <summary>
        /// Asks the presenter to add the typed answer to the item's updates.
        /// </summary>
        protected void OnAddActivity()
        {
            if (AddActivity != null)
            {
                AddActivity(this, EventArgs.Empty);
            }
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            if (Send != null)
            {
                Send(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.btnSend = new Button();
            this.janusSuperTip1 = new JanusSuperTip();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.btnSend.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSend.Location = new System.Drawing.Point(3, 3);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(75, 23);
            this.btnSend.Text = "Send";
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            this.panel1.Controls.Add(this.btnSend);
            this.panel1.Dock = DockStyle.Right;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(81, 30);
            this.Controls.Add(this.panel1);
            this.Name = "BaseRespondEditor";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
