using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.View.CommonControls.TinyMCEEditor;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// A labelled rich text editor for a comment, whose format ribbon the form merges into its own.
    /// </summary>
    public class ResponseCommentView : BaseControl
    {
        private Label lblComment;
        private RibbonTinyMCEEditor commentEditor;

        public ResponseCommentView()
        {
            InitializeComponent();
        }

        public event KeyEventHandler EditorExternalShortcut
        {
            add { commentEditor.EditorExternalShortcut += value; }
            remove { commentEditor.EditorExternalShortcut -= value; }
        }

        [DefaultValue(true)]
        public bool LabelVisibility
        {
            get { return lblComment.Visible; }
            set { lblComment.Visible = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get { return commentEditor.ControlText; }
            set { commentEditor.ControlText = value; }
        }

        public string RichText
        {
            get { return commentEditor.HtmlContent; }
            set { commentEditor.HtmlContent = value; }
        }

        [Browsable(false)]
        public bool IsDirty
        {
            get { return commentEditor.IsDirty; }
        }

        /// <summary>
        /// Takes the current content as the unchanged one, so IsDirty reports only later edits.
        /// </summary>
        public void SetContentAsInitial()
        {
            commentEditor.SetContentAsInitial();
        }

        private void InitializeComponent()
        {
            this.lblComment = new Label();
            this.commentEditor = new RibbonTinyMCEEditor();
            this.SuspendLayout();
            this.lblComment.Dock = DockStyle.Top;
            this.lblComment.Name = "lblComment";
            this.lblComment.Text = "Comment:";
            this.lblComment.Height = 16;
            this.commentEditor.AllowMergeRibbon = true;
            this.commentEditor.Dock = DockStyle.Fill;
            this.commentEditor.Name = "commentEditor";
            this.Controls.Add(this.commentEditor);
            this.Controls.Add(this.lblComment);
            this.Name = "ResponseCommentView";
            this.Size = new System.Drawing.Size(400, 150);
            this.ResumeLayout(false);
        }
    }
}
