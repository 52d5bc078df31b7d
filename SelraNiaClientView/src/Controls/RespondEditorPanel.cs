using System;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;
using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// The respond area of the item form: the answer editor under a bar of links that expand the
    /// area over the description, show the best practice, or close the form.
    /// </summary>
    public class RespondEditorPanel : BaseControl, ICDocBindable
    {
        private Panel barPanel;
        private LinkLabel lnkExpand;
        private LinkLabel lnkBestPractice;
        private LinkLabel lnkClose;
        private RibbonHtmlRespondEditor respondEditor;
        private bool m_expanded;

        public event EventHandler ExpandResponseFields;
        public event EventHandler ExpandBestPractice;
        public event EventHandler Close;

        public RespondEditorPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by the editor's send button.
        /// </summary>
        public event EventHandler Publish
        {
            add { respondEditor.Publish += value; }
            remove { respondEditor.Publish -= value; }
        }

        public event KeyEventHandler EditorExternalShortcut
        {
            add { respondEditor.EditorExternalShortcut += value; }
            remove { respondEditor.EditorExternalShortcut -= value; }
        }

        /// <summary>
        /// True while the area is expanded over the description.
        /// </summary>
        [Browsable(false)]
        public bool Expanded
        {
            get { return m_expanded; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RespondEditorText
        {
            get { return respondEditor.Text; }
            set { respondEditor.Text = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDirty
        {
            get { return respondEditor.IsDirty; }
            set { respondEditor.IsDirty = value; }
        }

        /// <summary>
        /// The editor is a child control; the form binds it with the other children.
        /// </summary>
        public void DataBind(long userID, CDocDataSet data, CTemplateDataset templateDataSet)
        {
            respondEditor.AllowMergeRibbon = true;
        }

        public void UndoDataBind()
        {
        }

        /// <summary>
        /// Toggles between the expanded and the normal area; the panel it sits in has already been
        /// resized by the form.
        /// </summary>
        public void Expand(UIPanel hostPanel)
        {
            m_expanded = !m_expanded;
            lnkExpand.Text = m_expanded ? "Collapse" : "Expand";
        }

        public void FocusOnTextEditor()
        {
            respondEditor.FocusOnTextEditor();
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            this.barPanel = new Panel();
            this.lnkExpand = new LinkLabel();
            this.lnkBestPractice = new LinkLabel();
            this.lnkClose = new LinkLabel();
            this.respondEditor = new RibbonHtmlRespondEditor();
            this.barPanel.SuspendLayout();
            this.SuspendLayout();
            this.lnkExpand.AutoSize = true;
            this.lnkExpand.Location = new System.Drawing.Point(3, 3);
            this.lnkExpand.Name = "lnkExpand";
            this.lnkExpand.Text = "Expand";
            this.lnkExpand.LinkClicked += delegate { Raise(ExpandResponseFields); };
            this.lnkBestPractice.AutoSize = true;
            this.lnkBestPractice.Location = new System.Drawing.Point(70, 3);
            this.lnkBestPractice.Name = "lnkBestPractice";
            this.lnkBestPractice.Text = "Best practice";
            this.lnkBestPractice.LinkClicked += delegate { Raise(ExpandBestPractice); };
            this.lnkClose.AutoSize = true;
            this.lnkClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lnkClose.Location = new System.Drawing.Point(400, 3);
            this.lnkClose.Name = "lnkClose";
            this.lnkClose.Text = "Close";
            this.lnkClose.LinkClicked += delegate { Raise(Close); };
            this.barPanel.Controls.Add(this.lnkExpand);
            this.barPanel.Controls.Add(this.lnkBestPractice);
            this.barPanel.Controls.Add(this.lnkClose);
            this.barPanel.Dock = DockStyle.Top;
            this.barPanel.Name = "barPanel";
            this.barPanel.Size = new System.Drawing.Size(446, 20);
            this.respondEditor.Dock = DockStyle.Fill;
            this.respondEditor.Name = "respondEditor";
            this.Controls.Add(this.respondEditor);
            this.Controls.Add(this.barPanel);
            this.Name = "RespondEditorPanel";
            this.Size = new System.Drawing.Size(446, 135);
            this.barPanel.ResumeLayout(false);
            this.barPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
