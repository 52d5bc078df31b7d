/*
 * Shows one document's subject, status and description in an editable panel, and writes the edits
 * back into the first row of the document table. The editor constructor lays out the designer
 * controls, keys the status icons by status number and places an editor from EditorFactory beside
 * the details area. Bind copies the first Docs row and its sender into the subject box, the status
 * label and the editor, and adds the panel to the owning form's spell-check list.
 * SetDetailsInDataSource later reads the same controls back into the row. ImageIndex builds the
 * label text from the sender name that Bind stores first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.HtmlEditor;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Enums = SelraNia.Shared.Resources.Enums;


namespace SelraNia.Client.UI.Documents.UserControls
{
    /// <summary>
    /// A panel containing the basic document information: subject, description, status
    /// </summary>
    public class BaseDocDetailsPanel : BaseDocPanel, ISpellCheckable, IComparable
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDocDetailsPanel"/> class.
        /// </summary>
        public BaseDocDetailsPanel()
        {
            // Only the designer layout is built here; the status icons and the editor are added by
            // the EditorType constructor.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDocDetailsPanel"/> class.
        /// </summary>
        public BaseDocDetailsPanel(EditorType editingType)
        {
            InitializeComponent();
            // These sizes are set after InitializeComponent, so they replace the values that the
            // resource file applied.
            iconLabel1.Height = 21;
            this.splitContainer1.SplitterDistance = 220;
            InitImages();
            m_editingType = editingType;
            // The type is stored before the editor is created, so m_editingType matches the editor
            // in use.
            AddEditor(editingType);
        }

        private EditorType m_editingType = EditorType.HTML;
        /// <summary>
        /// EditorFactory may return null for a type; in that case no control is added and m_editor
        /// stays null.
        /// </summary>
        private void AddEditor(EditorType editingType)
        {
            m_editor = EditorFactory.GetEditor(editingType);
            if (m_editor != null)
            {
                m_editor.Dock = DockStyle.Fill;
                // The editor fills the second pane of splitContainer1, next to the details area.
                splitContainer1.Panel2.Controls.Add(m_editor);
            }
        }

        private void InitImages()
        {
            // Changing ColorDepth or ImageSize resets an ImageList's collection, so both are set
            // before any image is added. The designer's 8-bit depth is replaced here.
            ilStatuses.ColorDepth = ColorDepth.Depth32Bit;
            ilStatuses.ImageSize = new Size(16, 16);
            // Each key is the status number as a string, the same string that ImageIndex looks up.
            // Several statuses share one picture, for example Cancelled and Cancelled2.
            ilStatuses.Images.Add(((int)StatusEnum.Draft).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.Draft);
            ilStatuses.Images.Add(((int)StatusEnum.Published).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.Published);
            ilStatuses.Images.Add(((int)StatusEnum.Cancelled).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.Cancelled);
            ilStatuses.Images.Add(((int)StatusEnum.Frozen).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.Frozen);

            ilStatuses.Images.Add(((int)StatusEnum.Cancelled2).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.Cancelled);
            ilStatuses.Images.Add(((int)StatusEnum.Completed2).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.Completed);
            ilStatuses.Images.Add(((int)StatusEnum.Draft2).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.Draft);
            ilStatuses.Images.Add(((int)StatusEnum.Frozen2).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.Frozen);
            ilStatuses.Images.Add(((int)StatusEnum.InProgress2).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.InProgress);
            ilStatuses.Images.Add(((int)StatusEnum.New2).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.New);
            ilStatuses.Images.Add(((int)StatusEnum.NotReceived).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.NotReceived);
            ilStatuses.Images.Add(((int)StatusEnum.PendingApproval).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.PendingApproval);
            ilStatuses.Images.Add(((int)StatusEnum.Rejected).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.Rejected);
            ilStatuses.Images.Add(((int)StatusEnum.Started2).ToString(),
                SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.DocumentStatus.Started);
        }

        #endregion Ctors

        #region Dispose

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

        #endregion Dispose

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDocDetailsPanel));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.detailsPanel = new SelraNia.Client.UI.CommonControls.GradientPanel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.baseDocUserDetailsPanel1 = new SelraNia.Client.UI.Documents.UserControls.BaseDocUserDetailsPanel();
            this.ilStatuses = new System.Windows.Forms.ImageList(this.components);
            this.iconLabel1 = new SelraNia.Client.UI.CommonControls.IconLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.splitContainer1.Panel1.Controls.Add(this.detailsPanel);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // detailsPanel
            // 
            this.detailsPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.detailsPanel, "detailsPanel");
            this.detailsPanel.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.detailsPanel.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.PanelBorderColor = System.Drawing.Color.Empty;
            this.detailsPanel.ShowPanelBorder = false;
            this.detailsPanel.StartColor = System.Drawing.SystemColors.Menu;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.baseDocUserDetailsPanel1);
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
            // 
            // baseDocUserDetailsPanel1
            // 
            this.baseDocUserDetailsPanel1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.baseDocUserDetailsPanel1, "baseDocUserDetailsPanel1");
            this.baseDocUserDetailsPanel1.Name = "baseDocUserDetailsPanel1";
            this.baseDocUserDetailsPanel1.Subject = "";
            // 
            // ilStatuses
            // 
            this.ilStatuses.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ilStatuses, "ilStatuses");
            this.ilStatuses.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // iconLabel1
            // 
            this.iconLabel1.BackColor = System.Drawing.Color.Transparent;
            this.iconLabel1.BackgroundBorderStyle = SelraNia.Client.UI.CommonControls.BackgroundBorderStyleEnum.None;
            this.iconLabel1.BackGroundStyle = SelraNia.Client.UI.CommonControls.BackgroundStyleEnum.Gradient;
            this.iconLabel1.DistanceFromImage = 4;
            resources.ApplyResources(this.iconLabel1, "iconLabel1");
            this.iconLabel1.ForeColor = System.Drawing.Color.White;
            this.iconLabel1.FullHeightBackground = true;
            this.iconLabel1.HoverBackColor = System.Drawing.SystemColors.Info;
            this.iconLabel1.HoverChangeColor = false;
            this.iconLabel1.HoverTextColor = System.Drawing.Color.Black;
            this.iconLabel1.IconText = null;
            this.iconLabel1.Image = SelraNia.Client.Resources.Binaries.Resx.Images.Task;
            this.iconLabel1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.iconLabel1.LineColor = System.Drawing.Color.Transparent;
            this.iconLabel1.Name = "iconLabel1";
            this.iconLabel1.TextBackColor = System.Drawing.Color.Transparent;
            this.iconLabel1.TextColor = System.Drawing.SystemColors.HotTrack;
            this.iconLabel1.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // BaseDocDetailsPanel
            // 
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.iconLabel1);
            this.DoubleBuffered = true;
            resources.ApplyResources(this, "$this");
            this.Name = "BaseDocDetailsPanel";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code

        #region Fields

        /// <summary>
        /// Shows and edits the subject; Bind, ResolveAll, OpenGAL and Resolver are passed on to it.
        /// </summary>
        private SelraNia.Client.UI.Documents.UserControls.BaseDocUserDetailsPanel baseDocUserDetailsPanel1;
        private IContainer components;
        private CDocDataSet dataSet;
        private SelraNia.Client.UI.CommonControls.GradientPanel detailsPanel;
        private System.Windows.Forms.TableLayoutPanel fieldsTableLayoutPanel;
        /// <summary>
        /// Sender name, with ", " and the job title appended when there is one. Bind sets it and
        /// ImageIndex places it after the status text.
        /// </summary>
        private string fromPrincipalName;
        private SelraNia.Client.UI.CommonControls.IconLabel iconLabel1;
        private System.Windows.Forms.ImageList ilStatuses;
        private SelraNia.Client.UI.HtmlEditor.BaseEditor m_editor;
        /// <summary>
        /// Last status number given to ImageIndex, or -1 for none.
        /// </summary>
        private int m_selectedImageIndex;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;

        #endregion Fields

        #region Protected Properties

        /// <summary>
        /// Gets or sets the fields table layout panel.
        /// </summary>
        /// <value>The fields table layout panel.</value>
        protected System.Windows.Forms.TableLayoutPanel FieldsTableLayoutPanel
        {
            get { return fieldsTableLayoutPanel; }
            // The assigned panel is stored in both fieldsTableLayoutPanel and tableLayoutPanel, so
            // both names refer to one panel.
            set { tableLayoutPanel = fieldsTableLayoutPanel = value; }
        }

        /// <summary>
        /// Gets or sets the splitter distance.
        /// </summary>
        /// <value>The splitter distance.</value>
        protected int SplitterDistance
        {
            set { splitContainer1.SplitterDistance = value; }
        }

        /// <summary>
        /// Gets the details pane.
        /// </summary>
        /// <value>The details pane.</value>
        protected Panel DetailsPane
        {
            get { return detailsPanel; }
        }

        #endregion Protected Properties

        #region Public Properties

        /// <summary>
        /// Gets or sets the index of the image.
        /// </summary>
        /// <value>The index of the image.</value>
        [Bindable(true)]
        public int ImageIndex
        {
            get { return m_selectedImageIndex; }
            set
            {
                // Before the designer controls exist, the call returns without storing the value.
                if (ilStatuses == null || iconLabel1 == null) return;
                m_selectedImageIndex = value;
                // -1 means no status and is allowed even though it is not a StatusEnum member; any
                // other undefined number throws.
                if (!Enum.IsDefined(typeof(StatusEnum), value) && value != -1)
                {
                    throw new InvalidEnumArgumentException("ImageIndex", value, typeof(StatusEnum));
                }
                // A defined status without a key in ilStatuses, or -1 (key "-1"), goes to the else
                // branch: the empty icon and no text.
                if (ilStatuses.Images.ContainsKey(value.ToString()))
                {
                    iconLabel1.Image = ilStatuses.Images[value.ToString()];
                    // The text is the localized status name, " - ", then the sender, for example
                    // "<status text> - <name>, <job title>".
                    iconLabel1.IconText = Enums.StatusEnum.ResourceManager.GetString(((StatusEnum)value).ToString()) + " - " + fromPrincipalName;
                }
                else
                {
                    iconLabel1.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.Empty;
                    iconLabel1.IconText = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the edit tool strip.
        /// </summary>
        /// <value>The edit tool strip.</value>
        public ToolStrip EditToolStrip
        {
            get
            {
                // This is the toolbar of the editor created by AddEditor.
                return m_editor.Tools;
            }
        }

        /// <summary>
        /// Sets the resolver.
        /// </summary>
        /// <value>The resolver.</value>
        public IResolver Resolver
        {
            set { baseDocUserDetailsPanel1.Resolver = value; }
        }

        #endregion Public Properties

        #region ISpellCheckable

        /// <summary>
        /// Gets the spell check boxes.
        /// </summary>
        /// <value>The spell check boxes.</value>
        public List<ISpellCheck> SpellCheckables
        {
            get 
            {
                // A new list is built on each call, holding only the description editor.
                return new List<ISpellCheck>(new ISpellCheck[] { m_editor });
            }
        }

        /// <summary>
        /// Gets a value indicating whether [allow spell check].
        /// </summary>
        /// <value><c>true</c> if [allow spell check]; otherwise, <c>false</c>.</value>
        public bool AllowSpellCheck
        {
            get { return true; }
        }

        #endregion ISpellCheckable

        #region Overridden methods

        /// <summary>
        /// Binds the data source to the form controls.
        /// </summary>
        /// <param name="dataSet"></param>
        public override void Bind(CDocDataSet dataSet)
        {
            // The base binding runs before this panel's controls are filled.
            base.Bind(dataSet);

            BaseDocForm _form = this.FindForm() as BaseDocForm;
            if (_form != null)
            {
                // Adds this panel to the owning form's spell-check list when the panel is hosted
                // on a BaseDocForm.
                _form.SpellCheckables.Add(this);
            }

            if (dataSet != null)
            {
                this.dataSet = dataSet;

                // The sender is the Users row whose PrincipalID matches FromUser on the first Docs
                // row.
                CDocDataSet.UsersRow uRow = dataSet.Users.FindByPrincipalID(dataSet.Docs[0].FromUser);
                fromPrincipalName = uRow.PrincipalName;
                // A null or empty job title leaves just the name, for example "<name>" instead of
                // "<name>, <job title>".
                if (!uRow.IsJobTitleNull() && uRow.JobTitle != String.Empty)
                {
                    fromPrincipalName += ", " + uRow.JobTitle;
                }

                baseDocUserDetailsPanel1.Subject = dataSet.Docs[0].Subject;
                // This comes after fromPrincipalName is set, because the status label text
                // includes the sender.
                this.ImageIndex = dataSet.Docs[0].Status;

                // Both the HTML and the plain-text forms of the description are loaded into the
                // editor.
                m_editor.ControlRichText = dataSet.Docs[0].DescriptionHTML;
                m_editor.ControlText = dataSet.Docs[0].DescriptionText;

                // The child panel binds after the subject has been copied into it.
                baseDocUserDetailsPanel1.Bind(dataSet);
            }
        }

        private void form_SpellCheck(object sender, EventArgs e)
        {
            this.m_editor.CheckSpelling(true);
        }

        /// <summary>
        /// Gets details from all the textboxes, and enters them into the dataset.
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        public virtual bool SetDetailsInDataSource(CDocDataSet dataSet)
        {
            // Recipients are resolved first, before the subject and description are copied into
            // the row.
            baseDocUserDetailsPanel1.ResolveAll();

            dataSet.Docs[0].Subject = baseDocUserDetailsPanel1.Subject;

            if (m_editor != null)
            {
                // A description column is written only when the editor's text is not null and
                // differs from the stored value. Unchanged text is not reassigned.
                if (m_editor.ControlRichText != null && !dataSet.Docs[0].DescriptionHTML.Equals(m_editor.ControlRichText))
                {
                    dataSet.Docs[0].DescriptionHTML = m_editor.ControlRichText;
                }
                if (m_editor.ControlText != null && !dataSet.Docs[0].DescriptionText.Equals(m_editor.ControlText))
                {
                    dataSet.Docs[0].DescriptionText = m_editor.ControlText;
                }

            }
            // This version always reports success. Derived panels can override it and return
            // false.
            return true;
        }

        /// <summary>
        /// Clears the data bindings.
        /// </summary>
        public override void ClearBinding()
        {
            // After the base clears its bindings, the child panel's bindings and then this panel's
            // own bindings are cleared.
            base.ClearBinding();
            baseDocUserDetailsPanel1.DataBindings.Clear();
            this.DataBindings.Clear();
        }

        #endregion Overridden methods

        #region Events

        /// <summary>
        /// Occurs when [open GAL].
        /// </summary>
        public event EventHandler OpenGAL
        {
            // Handlers are attached to the child panel's event, so its sender is that panel.
            add { baseDocUserDetailsPanel1.OpenGAL += value; }
            remove { baseDocUserDetailsPanel1.OpenGAL -= value; }
        }

        /// <summary>
        /// Occurs when [spelling check complete].
        /// </summary>
        public event EventHandler SpellingCheckComplete
        { add { } remove { } }

        #endregion Events

        #region IComparable Members

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            return 0;
        }

        #endregion
    }
}
