/*
 * A WinForms base dialog that edits one template field row. SetFieldsRow copies the row's name,
 * description, owner, visibility, usage and key flags into the controls while Initializing is
 * true, and the public properties read the controls' state back for the caller. AllowEdit sets the
 * Enabled state of every input and of the OK button at once. Later steps in SetFieldsRow override
 * the Enabled states that earlier ones set, and the read-only flag is applied last. The creator
 * and recipient radios mirror each other and report the choice to derived dialogs through
 * OnUsageChanged. The permission button raises OpenPermissionDialog with the loaded row, and
 * derived dialogs raise two more events through protected helpers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SelraNia.Common;
using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources.Messages;


namespace SelraNia.Client.UI.Templates.Dialogs
{
    /// <summary>
    /// Base dialog for editing one template field. SetFieldsRow must run before IsGlobal, IsSaved
    /// or the permission button are used, because they read m_field.
    /// </summary>
    public class FieldDialog : BaseOkCancelDialog
    {
        /// <summary>
        /// Dispose releases this container only when it is not null.
        /// </summary>
        private IContainer components;

 
        /// <summary>
        /// Set by SetFieldsRow or FieldRow. The IsGlobal setter and IsSaved dereference it, so they
        /// throw while it is still null.
        /// </summary>
        protected CTemplateDataset.FieldsRow m_field = null;
        
        private SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox textBox1;
        private Button btnFieldPermission;
        protected GroupBox groupBox1;
        protected GroupBox groupBox2;
        protected GroupBox groupBox3;
        protected Panel panel1;
        protected CheckBox ckIsGlobal;
        private Label label1;
        private SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox txtName;
        private Label label3;

        /// <summary>
        /// Holds only the owner ID. The owner's name is kept apart, as the text of lblOwnerName
        /// through FieldOwnerName.
        /// </summary>
        private long m_FieldOwner = 0L;
        private CheckBox chkCreatorAllowEdit;
        private RadioButton radioRecipient;
        private RadioButton radioCreator;
        private Label lblOwnerName;
        protected RichTextBox txtDescription;
        private Label label2;
        /// <summary>
        /// Only IsNew reads or writes this. SetFieldsRow does not touch it, so it stays false
        /// unless a caller sets it.
        /// </summary>
        private bool m_IsNew = false;
        private Label label4;
        private CheckBox chkKeyField;

        /// <summary>
        /// The property setters store these arrays and the getters return them. Nothing else in
        /// this class reads them.
        /// </summary>
        private object[] m_orgItemArray = null;
        private object[] m_orgPropArray = null;

   
        public FieldDialog()
            : base()
        {
            // InitializeComponent also configures mainPanel, chkBoxPublic and ilGridImages, which
            // are inherited and must already exist from the base constructor.
            InitializeComponent();
            this.FormClosing += new FormClosingEventHandler(FieldDialog_FormClosing);

        }

       
        private void ckIsGlobal_CheckedChanged(object sender, EventArgs e)
        {
            // The button is on only when the field is global and editing is allowed. Unchecking
            // global turns it off even while AllowEdit is true.
            btnFieldPermission.Enabled = ckIsGlobal.Checked && AllowEdit;
        }

        private void radioCreator_CheckedChanged(object sender, EventArgs e)
        {
            // The radios are kept as exact opposites by hand. Setting one raises the other's
            // handler, which sets this one back to its current state, so the recursion stops after
            // one round.
            radioRecipient.Checked = !radioCreator.Checked;
            // Key-field and recipient-edit options only make sense for creator-filled fields, and
            // they stay off while editing is disabled.
            chkCreatorAllowEdit.Enabled = radioCreator.Checked && AllowEdit;
            chkKeyField.Enabled = radioCreator.Checked && AllowEdit;
            // Only the handler of the radio that is now checked calls OnUsageChanged. The other
            // handler's run adds no second call.
            if (radioCreator.Checked)
            {
                this.OnUsageChanged(true);
            }
        }

        private void radioRecipient_CheckedChanged(object sender, EventArgs e)
        {
            radioCreator.Checked = !radioRecipient.Checked;    
            // This uses the negated recipient state, which gives the same rule as the creator
            // handler: both checkboxes are enabled only for a creator field while editing is
            // allowed.
            chkCreatorAllowEdit.Enabled = !radioRecipient.Checked && AllowEdit;
            chkKeyField.Enabled = !radioRecipient.Checked && AllowEdit;

            if (radioRecipient.Checked)
            {
                this.OnUsageChanged(false);
            }
          
        }

        /// <summary>
        /// The base hook does nothing. It receives true for creator and false for recipient. It
        /// also fires during SetFieldsRow, while Initializing is true, whenever IsCreatorField
        /// changes the radios.
        /// </summary>
        protected virtual void OnUsageChanged(bool isCreatorField)
        {
           
        }

        public void SetFieldsRow(CTemplateDataset.FieldsRow field)
        {
            // Initializing is true while values are loaded from the row, so handlers that check it
            // can skip reacting to these assignments. It is reset in finally even if loading
            // throws.
            Initializing = true;

            try
            {
                m_field = field;
                this.FieldName = field.Name;
                this.FieldDescription = field.Description;
                // Only the ID is stored here. FieldOwnerName is not filled from the row, so the
                // caller must set the label itself.
                this.FieldOwner = field.OwnerID;
                // The field whose ID matches the DescriptionFieldId setting is never editable,
                // whatever CanEdit says.
                this.AllowEdit = !(field.CanEdit == false || field.FieldID == GlobalSettings.Logic.SettingsLogic.Read<long>(SettingsKey.DescriptionFieldId));
                // IsGlobal reads m_field.FieldID, so m_field must be assigned first, as above.
                this.IsGlobal = !field.IsPrivate;
                // Usage is mapped to a creator or recipient choice. Both Creator and
                // CreatorAllowRecipientEdit count as creator-filled.
                this.IsCreatorField = (field.Usage == (int)SelraNia.Common.Types.FieldUsageEnum.CREATOR_ONLY || field.Usage == (int)SelraNia.Common.Types.FieldUsageEnum.CREATOR_AND_RECIPIENTS);
                // For a recipient field this is false, because its Usage matches neither creator
                // value.
                this.CanRecipientToEdit = (field.Usage == (int)SelraNia.Common.Types.FieldUsageEnum.CREATOR_AND_RECIPIENTS);
                // The null check comes first because a typed row's property throws when its column
                // is DBNull. A null IsKey is treated as false.
                this.IsKeyField = !field.IsIsKeyNull() && field.IsKey;
                // Only unsaved rows (FieldID below zero) may switch between creator and recipient.
                this.AllowCreatorRecipientSwitch = field.FieldID < 0L;
                // These run after AllowEdit, so for creator fields they override the Enabled state
                // AllowEdit gave the same checkboxes.
                this.AllowRecipientToEdit = this.IsCreatorField && field.CanEdit;
                this.IsKeyFieldEnabled = this.IsCreatorField && field.CanEdit;
                // The key-field option is hidden for date fields.
                this.IsKeyFieldVisible = !(field.DataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.DATE);

                // The base setter ignores this value. Overrides get null when the row has no
                // parent lookup.
                if (!field.IsLookupParentIDNull())
                {
                    ParentLookupID = field.LookupParentID;
                }
                else
                {
                    ParentLookupID = null;
                }
                // A read-only row turns editing off last, overriding every Enabled state set
                // above.
                if (field.IsIsReadOnlyNull() == false && field.IsReadOnly == true)
                    this.AllowEdit = false;

            }
            finally
            {
                Initializing = false;
            }


        }

        
        void FieldDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void btnFieldPermission_Click(object sender, EventArgs e)
        {
            // Sends whatever row is currently held, which may be one assigned later through
            // FieldRow.
            this.OnOpenPermissionDialog(new DataRowEventArgs(m_field));
        }

        /// <summary>
        /// Raised only from the permission button. Handlers get this dialog as sender and the
        /// current row in the event args.
        /// </summary>
        public event EventHandler<DataRowEventArgs> OpenPermissionDialog;

        private void OnOpenPermissionDialog(DataRowEventArgs e)
        {
            // With no subscribers the click does nothing.
            if (this.OpenPermissionDialog != null)
            {
                this.OpenPermissionDialog(this, e);
            }
        }

        /// <summary>
        /// This class never raises it itself. Derived dialogs raise it through the protected
        /// OnOpenInfluencingFieldDialog.
        /// </summary>
        public event EventHandler<DataRowEventArgs> OpenInfluencingFieldDialog;

        protected void OnOpenInfluencingFieldDialog(DataRowEventArgs e)
        {
            if (this.OpenInfluencingFieldDialog != null)
            {
                this.OpenInfluencingFieldDialog(this, e);
            }
        }

        /// <summary>
        /// Like OpenInfluencingFieldDialog, this is raised only from derived dialogs, through
        /// OnOpenKeyValueFieldDialog.
        /// </summary>
        public event EventHandler<DataRowEventArgs> OpenKeyValueFieldDialog;

        protected void OnOpenKeyValueFieldDialog(DataRowEventArgs e)
        {
            if (this.OpenKeyValueFieldDialog != null)
            {
                this.OpenKeyValueFieldDialog(this, e);
            }
        }

        private void txtName_Leave(object sender, EventArgs e)
        {
            // Names with underscore, square brackets or hash are rejected, and focus is sent back
            // to the box. The text is not changed.
            if (txtName.Text.Contains("_") || txtName.Text.Contains("[") || txtName.Text.Contains("]")|| txtName.Text.Contains("#"))
            {
                
                // The check runs only on Leave. A name written through FieldName or SetFieldsRow
                // is never checked.
                MessageBoxExLib.LocalizedMessageBox.Show(Errors.ErrorTemplateLookupValueSpecialChars);
                txtName.Focus();
            }

        }

        [Browsable(false)]
        public String FieldName
        {
            get { return this.txtName.Text; }
            set { this.txtName.Text = value; }
        }

        [Browsable(false)]
        public FieldUsageEnum FieldUsage
        {
            get
            {
                // Only Creator or Recipient is returned here. The CreatorAllowRecipientEdit choice
                // is read separately through CanRecipientToEdit.
                if (radioCreator.Checked)
                    return FieldUsageEnum.CREATOR_ONLY;
                else
                    return FieldUsageEnum.RECIPIENTS_PUBLIC;
            }
        }

        [Browsable(false)]
        public String FieldDescription
        {
            get
            {
                return this.txtDescription.Text;
            }
            set { this.txtDescription.Text = value; }
        }

        [Browsable(false)]
        public bool IsCreatorField
        {
            get { return radioCreator.Checked; }
            // Only the chosen radio is checked here. Its CheckedChanged handler clears the other
            // one. For example, false checks radioRecipient, its handler clears radioCreator, and
            // the key and edit checkboxes are disabled.
            set
            {
                if (value == true)
                    radioCreator.Checked = true;
                else
                    radioRecipient.Checked = true;
            }
        }

        [Browsable(false)]
        public bool CanRecipientToEdit
        {
            get
            {
                // This is the checkbox value. FieldUsage leaves it out, so callers must combine
                // the two to get CreatorAllowRecipientEdit.
                return this.chkCreatorAllowEdit.Checked;
            }
            set
            {
                this.chkCreatorAllowEdit.Checked = value;
            }
        }

        [Browsable(false)]
        public bool AllowRecipientToEdit
        {
            get
            {
                // This reports whether the checkbox is enabled, not its value. CanRecipientToEdit
                // holds the value.
                return this.chkCreatorAllowEdit.Enabled;
            }
            set
            {
                this.chkCreatorAllowEdit.Enabled = value;
            }
        }

        [Browsable(false)]
        public bool IsKeyField
        {
            get
            {
                // Reports the checkbox value even when the box is hidden or disabled, for example
                // on date fields.
                return this.chkKeyField.Checked;
            }
            set
            {
                this.chkKeyField.Checked = value;
            }
        }

        [Browsable(false)]
        public bool IsKeyFieldEnabled
        {
            get
            {
                // SetFieldsRow sets this after AllowEdit, so it can re-enable the box that
                // AllowEdit just disabled.
                return this.chkKeyField.Enabled;
            }
            set
            {
                this.chkKeyField.Enabled = value;
            }
        }

        [Browsable(false)]
        public bool IsKeyFieldVisible
        {
            get
            {
                return this.chkKeyField.Visible;
            }
            set
            {
                // SetFieldsRow hides the box for date fields. DateFieldDialog's initializer also
                // sets this to true.
                this.chkKeyField.Visible = value;
            }
        }

        [Browsable(false)]
        public long FieldOwner
        {
            get { return m_FieldOwner; }
            set { m_FieldOwner = value; }
        }

        [Browsable(false)]
        public String FieldOwnerName
        {
            get { return this.lblOwnerName.Text; }
            set { this.lblOwnerName.Text = value; }
        }

        [Browsable(false)]
        public bool IsGlobal
        {
            get { return this.ckIsGlobal.Checked; }
            set
            {
                // When the value changes, setting Checked raises ckIsGlobal_CheckedChanged, which
                // sets the button from Checked and AllowEdit. The branches below then overwrite
                // that result.
                this.ckIsGlobal.Checked = value;
                if (value)
                {
                    // Once a saved field (FieldID above zero) is global, it cannot be made private
                    // again. The permission button then follows AllowEdit. An unsaved field keeps
                    // the checkbox and always enables the button.
                    if (m_field.FieldID > 0)
                    {
                        ckIsGlobal.Enabled = false;
                        if (AllowEdit)
                            btnFieldPermission.Enabled = true;
                    }
                    else
                    {
                        btnFieldPermission.Enabled = true;
                    }
                }
                else
                {
                    // A private field never has the permission button on, whatever AllowEdit says.
                    btnFieldPermission.Enabled = false;
                }

            }
        }

        /// <summary>
        /// The base dialog has no parent lookup: the getter returns null and the setter ignores the
        /// value. Derived dialogs override both.
        /// </summary>
        public virtual Nullable<long> ParentLookupID
        {
            get { return null; }
            set { }
        }

        [Browsable(false)]
        public virtual bool AllowEdit
        {
            get
            {
                return this.txtName.Enabled;
            }
            // The radios are not set here, but turning off groupBox2 disables them with their
            // container, as WinForms does for the children of a disabled control.
            set
            {
                // A single value drives every input. The name box's Enabled state is also the
                // value the getter reports.
                this.txtName.Enabled =
                    this.chkCreatorAllowEdit.Enabled =
                    this.chkKeyField.Enabled =
                    this.ckIsGlobal.Enabled =
                btnFieldPermission.Enabled =
                groupBox2.Enabled =
                groupBox3.Enabled =
                this.txtDescription.Enabled = value;
                // A read-only name box is shown without a border.
                this.txtName.BorderStyle = value ? BorderStyle.Fixed3D : BorderStyle.None;
                // The OK button is enabled only while editing is allowed.
                OKButtonEnabled = value;
            }
        }

        public virtual bool AllowCreatorRecipientSwitch
        {
            // One flag drives both radios, so the getter only needs to read radioCreator.
            get { return this.radioCreator.Enabled; }
            set
            {
                this.radioCreator.Enabled = this.radioRecipient.Enabled = value;
            }
        }

        [Browsable(false)]
        public bool IsNew
        {
            get { return this.m_IsNew; }
            set { this.m_IsNew = value; }
        }

        [Browsable(false)]
        public bool IsSaved
        {
            // A FieldID of zero counts as unsaved here and in IsGlobal, but the switch rule in
            // SetFieldsRow needs an ID below zero. So an ID of 0 is neither saved nor switchable.
            get
            {
                // Saved rows have positive IDs. New rows use negative ones, as the switch rule in
                // SetFieldsRow assumes.
                return this.m_field.FieldID > 0;
            }
        }

        [Browsable(false)]
        public Object[] OrgItemArray
        {
            get { return m_orgItemArray; }
            set
            {
                // The assignment below replaces the array that was just allocated, so the stored
                // reference is always the caller's own array.
                if (m_orgItemArray == null)
                {
                    m_orgItemArray = new Object[value.Length];
                }
                m_orgItemArray = value;
            }
        }

        [Browsable(false)]
        public Object[] OrgPropArray
        {
            get { return m_orgPropArray; }
            set
            {
                if (m_orgPropArray == null)
                {
                    m_orgPropArray = new Object[value.Length];
                }
                m_orgPropArray = value;
            }
        }

        [Browsable(false)]
        public CTemplateDataset.FieldsRow FieldRow
        {
            get { return m_field; }
            // Replaces the row without reloading any control. SetFieldsRow is the way to load a
            // row's values.
            set { m_field = value; }
        }

        /// <summary>
        /// No handler in this class reads this flag. SetFieldsRow raises it only for the time it
        /// loads values.
        /// </summary>
        public bool Initializing
        {
            get;
            set;
        }

       

       

        /// <summary>
        /// Relative help page for this dialog. Derived dialogs inherit it unless they override it.
        /// </summary>
        protected override string HelpTopic
        {
            get { return "working_with_selrania_in_outlook/entity_types.html"; }
        }

        private void FieldDialog_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void FieldDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The container is released only on explicit disposal. The base dialog is then
            // disposed in either case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(FieldDialog));
            this.textBox1 = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkCreatorAllowEdit = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblOwnerName = new System.Windows.Forms.Label();
            this.radioRecipient = new System.Windows.Forms.RadioButton();
            this.radioCreator = new System.Windows.Forms.RadioButton();
            this.btnFieldPermission = new System.Windows.Forms.Button();
            this.ckIsGlobal = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkKeyField = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.mainPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.label2);
            this.mainPanel.Controls.Add(this.txtDescription);
            this.mainPanel.Controls.Add(this.groupBox3);
            this.mainPanel.Controls.Add(this.groupBox2);
            this.mainPanel.Controls.Add(this.groupBox1);
            // 
            // chkBoxPublic
            // 
            resources.ApplyResources(this.chkBoxPublic, "chkBoxPublic");
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.Leave += new System.EventHandler(this.txtName_Leave);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // chkCreatorAllowEdit
            // 
            resources.ApplyResources(this.chkCreatorAllowEdit, "chkCreatorAllowEdit");
            this.chkCreatorAllowEdit.Name = "chkCreatorAllowEdit";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lblOwnerName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtName);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblOwnerName
            // 
            resources.ApplyResources(this.lblOwnerName, "lblOwnerName");
            this.lblOwnerName.Name = "lblOwnerName";
            // 
            // radioRecipient
            // 
            resources.ApplyResources(this.radioRecipient, "radioRecipient");
            this.radioRecipient.Name = "radioRecipient";
            this.radioRecipient.CheckedChanged += new System.EventHandler(this.radioRecipient_CheckedChanged);
            // 
            // radioCreator
            // 
            resources.ApplyResources(this.radioCreator, "radioCreator");
            this.radioCreator.Name = "radioCreator";
            this.radioCreator.CheckedChanged += new System.EventHandler(this.radioCreator_CheckedChanged);
            // 
            // btnFieldPermission
            // 
            resources.ApplyResources(this.btnFieldPermission, "btnFieldPermission");
            this.btnFieldPermission.Name = "btnFieldPermission";
            this.btnFieldPermission.UseVisualStyleBackColor = true;
            this.btnFieldPermission.Click += new System.EventHandler(this.btnFieldPermission_Click);
            // 
            // ckIsGlobal
            // 
            resources.ApplyResources(this.ckIsGlobal, "ckIsGlobal");
            this.ckIsGlobal.Name = "ckIsGlobal";
            this.ckIsGlobal.CheckedChanged += new System.EventHandler(this.ckIsGlobal_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.chkKeyField);
            this.groupBox2.Controls.Add(this.radioCreator);
            this.groupBox2.Controls.Add(this.radioRecipient);
            this.groupBox2.Controls.Add(this.chkCreatorAllowEdit);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // chkKeyField
            // 
            resources.ApplyResources(this.chkKeyField, "chkKeyField");
            this.chkKeyField.Name = "chkKeyField";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.btnFieldPermission);
            this.panel1.Controls.Add(this.ckIsGlobal);
            this.panel1.Name = "panel1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // FieldDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = null;
            this.Controls.Add(this.panel1);
            this.Name = "FieldDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FieldDialog_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FieldDialog_KeyPress);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.mainPanel, 0);
            this.mainPanel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
