/*
 * A Windows Forms user control that wraps one inner UsersBox and forwards almost all of its text,
 * selection, styling, name-resolution and event members to it. It keeps a little state of its own:
 * a role passed on when it binds to a document dataset, a read-only flag copied onto the inner
 * box, and a label that lets the field be offered for copying. It can be bound in two ways: Bind
 * with a custom-fields row, after which DataBind does nothing, or DataBind with a dataset and the
 * current role. Role is read only when DataBind runs, so it must be set before that call for the
 * inner box to see it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Properties;
using SelraNia.Common.Types;
using SelraNia.Common;
using SelraNia.Client.Logic.Controllers;
using SelraNia.Client.Common.View;
using Janus.Windows.Common;
using Janus.Windows.GridEX;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.View.CommonControls.Users
{
    public class UsersSelectBox : System.Windows.Forms.UserControl, ICDocBindable, IEndEditable, IUserCopy, IAutoCompletable 
    {
        private bool showButtonText = true;
        /// <summary>
        /// Set by Bind and never cleared here; once it is non-null, DataBind returns at once, so a
        /// row binding always wins over a dataset binding.
        /// </summary>
        private CDocDataSet.CustomFieldsRow customFieldRow;
        /// <summary>
        /// Starts as VIEWER and is handed to the inner box only inside DataBind, so changing Role
        /// after DataBind has no effect on an existing binding.
        /// </summary>
        private SelraNia.Common.Types.DocRightsEnum role = SelraNia.Common.Types.DocRightsEnum.VIEWER;
        private CDocDataSet data;
        private long userID;
        /// <summary>
        /// Backing value for ReadOnly, so the getter returns what was set on this control rather
        /// than reading it back from the inner box.
        /// </summary>
        private bool isReadonly = false;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The inner control that holds the names; it is created in InitializeComponent, which the
        /// constructor runs first, so every forwarding member here depends on that call having
        /// happened.
        /// </summary>
        private UsersBox usersBox1;
        /// <summary>
        /// Both tips are created with the components container, so Dispose releases them through
        /// that container.
        /// </summary>
        private Janus.Windows.Common.JanusSuperTip janusSuperTip1;
        private Janus.Windows.Common.JanusSuperTip janusSuperTip2;

        #region Public properties

        /// <summary>
        /// Returns/sets the text to display in the text box's text area.
        /// </summary>
        [Bindable(true)]
        [Localizable(true)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return this.usersBox1.Text;
            }
            set
            {
                this.usersBox1.Text = value;
            }
        }

        /// <summary>Returns or sets the beginning of the selected text.</summary>
        ///
        /// <value>A value indicating the position of the first character in the current
        /// text selection within the text box.</value>
        ///
        /// <exception cref="T:System.ArgumentOutOfRangeException">is less than 0.</exception>
        [Browsable(true)]
        [DefaultValue(0)]
        public int SelectionStart
        {
            get { return this.usersBox1.SelectionStart; }
            set { this.usersBox1.SelectionStart = value; }
        }

        /// <summary>
        /// A char which specifies the delimiter between the names.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(';')]
        public string Delimiter
        {
            // Read-only here; the inner box is given ";" as its delimiter in InitializeComponent.
            get { return this.usersBox1.Delimiter; }
        }


        /// <summary>
        /// The width of the buttons on the right in pixels.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(0)]
        public int buttonsWidth
        {
            get { return this.usersBox1.buttonsWidth; }
        }

        /// <summary>
        /// Returns or sets a value indicating whether the tab key is accepted in
        /// the textbox or not.
        /// </summary>
        [Browsable(false)]
        public new bool AcceptsTab
        {
            // Hides the base member with new and only has a setter, so the value goes straight to
            // the inner box and cannot be read back through this control.
            set{this.usersBox1.AcceptsTab = value;}
        }

        [Browsable(true)]
        [DefaultValue(0)]
        public System.Drawing.Point GetcurrentCusrsorPosition
        {
            get
            {
                return this.usersBox1.GetcurrentCusrsorPosition;
            }
        }

        [Browsable(true)]
        [DefaultValue(SelraNia.Common.Types.DocRightsEnum.VIEWER)]
        public SelraNia.Common.Types.DocRightsEnum Role
        {
            get { return this.role; }
            set { this.role = value; }
        }

        /// <summary>
        /// Specifies a name for the field. This name is used by the user copy
        /// picker dialog to display a logical name to the user in case the
        /// underlying value is not set. Will be displayes as the labe of the
        /// field in the copy field selection dialog.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(null)]
        public string Label { get; set; }

        /// <summary>
        /// Determines if the field can have its value copied by user filling facility.
        /// Defaults to true.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        public bool AllowCopyUsers { get; set; }

        [Browsable(true)]
        public UserCopyDetails UserCopyInfo
        {
            get
            {
                // A control without a Label returns null, so it offers no copy details; with Label
                // "Owners" and text "a;b" the details carry this control, "Owners" and "a;b".
                if (this.Label != null) 
                {
                    return new UserCopyDetails(this, this.Label, this.usersBox1.Text);
                }
                return null;
            }
        }

        #region Layout and Office 2007 style helper properties

        [Localizable(false)]
        [Description("Specifies the visual style the control uses to draw itself.")]
        public Janus.Windows.GridEX.VisualStyle VisualStyle
        {
            get { return this.usersBox1.VisualStyle; }
            set
            {
                this.usersBox1.VisualStyle = value;
            }
        }

        [Localizable(false)]
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
        public Janus.Windows.GridEX.Office2007ColorScheme Office2007ColorScheme
        {
            get
            {
                return this.usersBox1.Office2007ColorScheme;
            }
            set
            {
                this.usersBox1.Office2007ColorScheme = value;
            }
        }

        [Localizable(false)]
        [Description("Specifies the Color to be used as the base color for a custom Office2007 color scheme.")]
        public System.Drawing.Color Office2007CustomColor
        {
            get
            {
                return this.usersBox1.Office2007CustomColor;
            }
            set
            {
                this.usersBox1.Office2007CustomColor = value;
            }
        }

        #endregion

        /// <summary>
        /// Hides the base ReadOnly with new, so code that holds this control as a plain UserControl
        /// will not reach this setter.
        /// </summary>
        [DefaultValue(false)]
        public new bool ReadOnly
        {
            get { return this.isReadonly; }
            set
            {
                // The value is stored first and then pushed to the inner box, which keeps the two
                // in step for every set made through this property.
                this.isReadonly = value;
                this.usersBox1.ReadOnly = this.isReadonly;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<SelraNia.Client.Common.Resolve.IResolvable> ResolvedNames
        {
            get{return this.usersBox1.ResolvedNames;}
            set{this.usersBox1.ResolvedNames = value;}
        }

        [Browsable(false)]
        public string ResolvedNamesText
        {
            get{return this.usersBox1.ResolvedNamesText;}
        }

        [Browsable(true)]
        public UserSelectionMode SelectionMode
        {
            get{return this.usersBox1.SelectionMode;}
            set{this.usersBox1.SelectionMode = value;}
        }

        [DefaultValue(false)]
        public bool CheckNamesButtonVisible
        {
            // Exposed under a different name: it maps onto the inner box's ButtonVisible.
            get { return this.usersBox1.ButtonVisible; }
            set { this.usersBox1.ButtonVisible = value; }
        }

        [DefaultValue((true))]
        [Browsable(true)]
        public bool ShowButtonText
        {
            get { return this.showButtonText; }
            set { this.showButtonText = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SuperTipSettings ToolTipSettings
        {
            set { this.usersBox1.ToolTipSettings = value; }
        }

        #endregion

        #region Events
        public event EventHandler NamesChanged
        {
            // Handlers are added to and removed from the inner box's event directly, so this
            // control stores no handler list; every event in this region works the same way.
            add { this.usersBox1.NamesChanged += value; }
            remove { this.usersBox1.NamesChanged -= value; }
        }

        public event EventHandler ResolvingStarted
        {
            add { this.usersBox1.ResolvingStarted += value; }
            remove { this.usersBox1.ResolvingStarted -= value; }
        }

        public event EventHandler ResolvingCompleted
        {
            add { this.usersBox1.ResolvingCompleted += value; }
            remove { this.usersBox1.ResolvingCompleted -= value; }
        }

        public event EventHandler BeforeMessageBoxOpen
        {
            add { this.usersBox1.BeforeMessageBoxOpen += value; }
            remove { this.usersBox1.BeforeMessageBoxOpen -= value; }
        }

        public event EventHandler AfterMessageBoxClosed
        {
            add { this.usersBox1.AfterMessageBoxClosed += value; }
            remove { this.usersBox1.AfterMessageBoxClosed -= value; }
        }

        public event KeyEventHandler TextBoxKeyUp
        {
            add { this.usersBox1.TextBoxKeyUp += value; }
            remove { this.usersBox1.TextBoxKeyUp -= value; }
        }

        public event KeyEventHandler TextBoxKeyDown
        {
            add { this.usersBox1.TextBoxKeyDown += value; }
            remove { this.usersBox1.TextBoxKeyDown -= value; }
        }

        public event EventHandler TextBoxLostFocus
        {
            add { this.usersBox1.TextBoxLostFocus += value; }
            remove { this.usersBox1.TextBoxLostFocus -= value; }
        }

        #endregion

        #region Public methods
        public UsersSelectBox()
        {
            // Must run before anything else, because every forwarding member dereferences
            // usersBox1, which is created here.
            this.InitializeComponent();

            this.SaveUIResources();
        }

        /// <summary>
        /// When Bind has already attached a custom-fields row, the call is ignored: for example
        /// Bind(row) followed by DataBind(5, ds, t) leaves userID, data and the inner binding
        /// untouched.
        /// </summary>
        public void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            // Make sure the control is not bound to a row in custom fields.
            if (this.customFieldRow != null)
            {
                return;
            }
            this.userID = userID;
            this.data = data;
            // Passes the role as it stands at this moment, which is why Role must be assigned
            // before DataBind.
            this.usersBox1.Bind(data, this.role);
        }

        public void UndoDataBind()
        {
        }

        #endregion

        #region Private methods
        private void SaveUIResources()
        {
        }

        /// <summary>
        /// Strips one trailing "..." from a label: "Browse..." becomes "Browse", "Browse" stays as
        /// it is, and "a......" becomes "a...". EndsWith guarantees that LastIndexOf finds the
        /// suffix, and Remove(index) cuts from there to the end; a null argument throws at
        /// EndsWith.
        /// </summary>
        private string MakeGALButtonString(string baseString)
        {
            string buttonText = baseString;
            if (baseString.EndsWith("..."))
            {
                int index = baseString.LastIndexOf("...");
                buttonText = baseString.Remove(index);
            }
            return buttonText;
        }


        #endregion

        #region ICDocBindable Members

        /// <summary>
        /// Records the row before binding the inner box, so any later DataBind call is skipped.
        /// </summary>
        public void Bind(CDocDataSet.CustomFieldsRow row)
        {
            this.customFieldRow = row;
            this.usersBox1.Bind(row);
        }

        #endregion

        #region public methods -  User box related methods

        public void ResolveAll()
        {
            // ResolveAll, ResolveAllSilent and Resolve differ only in the arguments they pass to
            // the inner box's ResolveAll: false here, the three-argument overload with null,
            // false, true for the silent variant, and true in Resolve.
            this.usersBox1.ResolveAll(false);
        }

        public void ResolveAllSilent()
        {
            this.usersBox1.ResolveAll(null, false, true);
        }

        public void AddResolvedNames(List<SelraNia.Client.Common.Resolve.IResolvable> names,
            bool clearOldNames, bool cancelable)
        {
            this.usersBox1.AddResolvedNames(names, clearOldNames, cancelable);
        }

        public void AddUnresolvedNames(List<string> nameList,
            bool clearOldNames, bool cancelable)
        {
            this.usersBox1.AddUnresolvedNames(nameList, clearOldNames, cancelable);
        }

        public void EndCurrentEdit()
        {
            this.usersBox1.EndCurrentEdit();
        }

        /// <summary>
        /// Static, so it can be called without an instance; it just calls the inner type's static
        /// method.
        /// </summary>
        public static void ShowOnlySingleUserAllowedWarning()
        {
            UsersBox.ShowOnlySingleUserAllowedWarning();
        }
        #endregion

        #region IEndEditable Members

        /// <summary>
        /// The interface method does nothing here; EndCurrentEdit is the member that actually
        /// reaches the inner box.
        /// </summary>
        public void EndEdit(EndEditMode mode, bool cancelable)
        {
        }

        #endregion

        #region Public methods
        public void Resolve()
        {
             this.usersBox1.ResolveAll(true);
        }

        #endregion

        #region Public methods and controls

        /// <summary>
        /// Returns the raw text of the inner box, not ResolvedNamesText.
        /// </summary>
        public string GetNames()
        {
            return this.Text;
        }

        #endregion

        #region Public properties and controls

        private void usersBox1_Load(object sender, EventArgs e)
        {
        }

        public void OpenGal(string galText)
        {
            this.usersBox1.OpenGAL(galText);
        }
        #endregion

        #region Auto complete
        public void AddAutoComplete()
        {
            // The list box is created only when the auto-complete setting is true, and it is given
            // this control; the new instance is not stored in any field of this class.
            if (ClientProxy.Instance.ABSettings.UI.AutoCompleteEnabled == true)
            {
                new UsersAutoCompleteListBox(this);
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // The components container holds the two super tips; the inner box sits in Controls,
            // and the base Control.Dispose disposes child controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the children are configured and resumed without forcing a
        /// layout pass; the inner box is styled Office2007 Blue with multiple-user selection before
        /// the box is added to Controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsersSelectBox));
            this.janusSuperTip1 = new Janus.Windows.Common.JanusSuperTip(this.components);
            this.janusSuperTip2 = new Janus.Windows.Common.JanusSuperTip(this.components);
            this.usersBox1 = new UsersBox();
            this.SuspendLayout();
            // 
            // janusSuperTip1
            // 
            this.janusSuperTip1.AutoPopDelay = 2000;
            this.janusSuperTip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.janusSuperTip1.FooterForeColor = System.Drawing.SystemColors.Info;
            this.janusSuperTip1.ForeColor = System.Drawing.Color.Black;
            this.janusSuperTip1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.janusSuperTip1.ImageList = null;
            this.janusSuperTip1.InitialDelay = 400;
            this.janusSuperTip1.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Custom;
            this.janusSuperTip1.Office2007CustomColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.janusSuperTip1.ShowAlways = true;
            // 
            // janusSuperTip2
            // 
            this.janusSuperTip2.AutoPopDelay = 2000;
            this.janusSuperTip2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.janusSuperTip2.FooterForeColor = System.Drawing.SystemColors.Info;
            this.janusSuperTip2.ForeColor = System.Drawing.Color.Black;
            this.janusSuperTip2.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.janusSuperTip2.ImageList = null;
            this.janusSuperTip2.InitialDelay = 400;
            this.janusSuperTip2.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Custom;
            this.janusSuperTip2.Office2007CustomColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.janusSuperTip2.ShowAlways = true;
            // 
            // usersBox1
            // 
            this.usersBox1.CDocDataSetSource = null;
            this.usersBox1.Delimiter = ";";
            resources.ApplyResources(this.usersBox1, "usersBox1");
            this.usersBox1.Name = "usersBox1";
            this.usersBox1.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Blue;
            this.usersBox1.Office2007CustomColor = System.Drawing.Color.Empty;
            this.usersBox1.SelectionMode = UserSelectionMode.MultipleUsers;
            this.usersBox1.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.usersBox1.Load += new System.EventHandler(this.usersBox1_Load);
            // 
            // UsersSelectBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.usersBox1);
            this.Name = "UsersSelectBox";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
