/*
 * Edits a template's default task settings in a modal dialog: subject, HTML description, To and CC
 * recipients, duration or no due date, a group of option check boxes, recurrence, editable dates,
 * and default and Word attachments. Callers set the public properties before showing it and read
 * them back after it closes. Most values live directly in the controls, but the description, its
 * emptiness and the resolved recipients are final only after CloseDialog captures the editor and
 * resolves names. Check box handlers keep the options consistent: the full life cycle box drives
 * several others, correspondence rebuilds the Word attachment list, and that list's selection
 * reconfigures the Word attachment view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.CommonControls.TinyMCEEditor;
using SelraNia.Client.UI.Documents.CommonControls;
using SelraNia.Client.UI.Properties;
using SelraNia.Client.UI.Templates.Attachments;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using Janus.Windows.GridEX.EditControls;

namespace SelraNia.Client.UI.Templates.Dialogs
{
    public class TemplateOptions : BaseOkCancelDialog
    {
        private Panel panel1;
        private Label label3;
        private Label label2;
        private Label label1;
        private Button btnTaskCC;
        private Button btnTaskTo;
        private RecipientsBoxV2 rcpCC;
        private RecipientsBoxV2 rcpTo;
        private SpellCheckTextBox spellCheckTextBox1;
        private ABCheckBox abCheckBox1;
        private GroupBox groupBox1;
        private ABCheckBox abCheckBox5;
        private ABCheckBox abCheckBox4;
        private ABCheckBox abCheckBox3;
        private ABCheckBox abCheckBox2;
        private Label label5;
        private Label label6;
        private IntegerUpDown integerUpDown1;
        private Label label4;
        /// <summary>
        /// Default attachment view. Its attachment types are set once in
        /// SetAttachmentControlProperties, and the Word list handlers never change them.
        /// </summary>
        private ButtonsAttachmentsView defaultAttachments;
        private TinyMCEEditor htmlEditor;
        private string descriptionHtml;
        /// <summary>
        /// Set by CloseDialog. If the dialog never reaches it, this keeps the bool default of
        /// false.
        /// </summary>
        private bool descriptionIsEmpty;
        /// <summary>
        /// Word template or notification attachment view. The Word list selection changes its main
        /// type, context filter, language, dialog filters and links.
        /// </summary>
        private ButtonsAttachmentsView dotAttach;
        /// <summary>
        /// recurrenceRunTime and recurrenceDuration are only held for the caller through their
        /// properties, and no control in this dialog shows them.
        /// </summary>
        private string recurrenceRunTime;
        private long recurrenceDuration;
        /// <summary>
        /// Written by the RecurrenceSubTypeID setter, but that property's getter reads SubTypeID_tb
        /// instead. The constructor copies this field's initial 0 into the box.
        /// </summary>
        private long recurrenceSubType;
        /// <summary>
        /// Read by CBAttachmentsWord_Items. The constructor builds the list while this is still 0,
        /// so a DocType set later takes effect only once correspondence is toggled and the list is
        /// rebuilt.
        /// </summary>
        private int docType;
        private System.ComponentModel.IContainer components;

        public IResolver Resolver
        {
            get { return rcpTo.Resolver; }
            // Both recipient boxes get the same resolver. The getter reads it from rcpTo, which
            // holds that same value after any assignment made here.
            set { rcpTo.Resolver = rcpCC.Resolver = value; }
        }
        public string DefSubject { get { return spellCheckTextBox1.Text; } set { spellCheckTextBox1.Text = value; } }
        public string DefDescription
        {
            // This holds the editor text captured when the dialog closed; before that it is null.
            get { return descriptionHtml; }
            set
            {
                try
                {
                    // The value is held in html rather than written to the editor, because the
                    // editor may still be loading; HtmlEDitorReady applies it once LoadComplete
                    // fires. The getter returns only what CloseDialog captured, not this value.
                    html = value;
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Set HtmlContent failed.", ex);
                }
            }
        }

        /// <summary>
        /// Meaningful only after CloseDialog has run; before that it reads false.
        /// </summary>
        public bool DefDescriptionIsEmpty
        {
            get { return descriptionIsEmpty; }
        }

        public int DefDuration
        {
            // Durations are stored in hours. When the template's Duration is 2 the box shows hours
            // as they are; otherwise it shows days. For example, 72 stored hours show as 3, and a
            // typed 3 reads back as 72.
            get { return useDateTime ? int.Parse(integerUpDown1.Text) : int.Parse(integerUpDown1.Text) * HOURS_A_DAY; }
            // Integer division drops leftover hours, so 50 stored hours show as 2 days and read
            // back as 48.
            set { integerUpDown1.Text = useDateTime ? value.ToString() : (value / HOURS_A_DAY).ToString(); }
        }

        /// <summary>
        /// Inverted, because abCheckBox1 checked means no due date. When the check changes,
        /// abCheckBox1_CheckedChanged enables or disables the duration box to match.
        /// </summary>
        public bool HasDueDate { get { return !abCheckBox1.Checked; } set { abCheckBox1.Checked = !value; } }
        public bool AllowReject { get { return abCheckBox2.Checked; } set { abCheckBox2.Checked = value; } }
        public bool AllowSkipPendingApprovals { get { return abCheckBox5.Checked; } set { abCheckBox5.Checked = value; } }
        public bool AllowForward { get { return abCheckBox3.Checked; } set { abCheckBox3.Checked = value; } }
        public bool AllowModifyCCList { get { return abCheckBox4.Checked; } set { abCheckBox4.Checked = value; } }
        public bool IsParentItem { get { return abCheckBox7.Checked; } set { abCheckBox7.Checked = value; } }
        public bool IsParentItemEnabled { get { return abCheckBox7.Enabled; } set { abCheckBox7.Enabled = value; } }
        /// <summary>
        /// Assigning a different value fires ChkCorrespondence_CheckedChanged, which rebuilds the
        /// Word attachment list and selects its first entry again.
        /// </summary>
        public bool IsCorrespondence { get { return ChkCorrespondence.Checked; } set { ChkCorrespondence.Checked = value; } }
        public bool IsCorrespondenceEnabled { get { return ChkCorrespondence.Enabled; } set { ChkCorrespondence.Enabled = value; } }
        /// <summary>
        /// A change fires ChkRecurrence_CheckedChanged, which enables SubTypeID_tb only while the
        /// box is checked.
        /// </summary>
        public bool IsRecurrent { get { return ChkRecurrence.Checked; } set { ChkRecurrence.Checked = value; } }
        public bool IsRecurrentEnabled
        {
            get
            {
                return ChkRecurrence.Enabled;
            }
            set
            {
                // Turning recurrence off also disables the sub-type box and clears the check, so a
                // disabled option never reads back as recurrent.
                ChkRecurrence.Enabled = SubTypeID_tb.Enabled = value;
                // ChkRecurrence_CheckedChanged runs only if this line actually changes the check.
                // When the check already equals the result, SubTypeID_tb keeps the Enabled value
                // set on the line above.
                IsRecurrent = ChkRecurrence.Enabled && IsRecurrent;
            }
        }
        /// <summary>
        /// The view itself is exposed, so callers load and read default attachments through it
        /// rather than through dialog properties.
        /// </summary>
        public ButtonsAttachmentsView DefaultAttachments
        {
            get { return defaultAttachments; }
        }
        public ButtonsAttachmentsView DotAttachments
        {
            get { return dotAttach; }
        }

        /// <summary>
        /// Names go into rcpTo unresolved. ResolveAll, called from CloseDialog, later turns them
        /// into resolved entries.
        /// </summary>
        public void SetToUsers(List<string> list)
        {
            rcpTo.AddUnresolvedNames(list, true, false);
        }

        /// <summary>
        /// Read this after CloseDialog has run ResolveAll; before that, names still unresolved in
        /// the box may be missing.
        /// </summary>
        public List<IResolvable> GetToUsers()
        {
            return rcpTo.ResolvedNames;
        }

        public void SetCCUsers(List<string> list)
        {
            rcpCC.AddUnresolvedNames(list, true, false);
        }

        public List<IResolvable> GetCCUsers()
        {
            return rcpCC.ResolvedNames;
        }

        /// <summary>
        /// Disabling the group box disables every option inside it. In Windows Forms their Enabled
        /// properties then read false as well, so getters such as IsCorrespondenceEnabled report
        /// false too.
        /// </summary>
        public bool EnableOptionGroup
        {
            get
            {
                return groupBox1.Enabled;
            }
            set { groupBox1.Enabled = value; }
        }

        /// <summary>
        /// The getter is true only when both controls are enabled. The setter sets both alike
        /// without looking at abCheckBox1.Checked, and abCheckBox1_CheckedChanged adjusts the
        /// duration box again on that check's next change.
        /// </summary>
        public bool EnableDuration
        {
            get
            { return abCheckBox1.Enabled && integerUpDown1.Enabled; }
            set { abCheckBox1.Enabled = value; integerUpDown1.Enabled = value; }
        }

        public AttachmentValidatorDelegate DotTemplateValidator
        {
            get
            {
                return dotAttach.AttachmentValidator;
            }
            set
            {
                dotAttach.AttachmentValidator = value;
            }
        }

        private ABCheckBox abCheckBox6;

        /// <summary>
        /// Assigning a value that differs from the current check fires
        /// chkFullLifeCycle_CheckedChanged and its whole cascade. The designer starts the box
        /// checked, so a first assignment of true causes no cascade.
        /// </summary>
        public bool FullLifeCycle
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return chkFullLifeCycle.Checked;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                chkFullLifeCycle.Checked = value;
            }
        }

        public bool FullLifeCycleEnabled
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return chkFullLifeCycle.Enabled;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                chkFullLifeCycle.Enabled = value;
            }
        }

        /// <summary>
        /// abCheckBox6 is also forced on or off, and enabled or disabled, by
        /// chkFullLifeCycle_CheckedChanged, so values set here can be overwritten by a later full
        /// life cycle change.
        /// </summary>
        public bool RequireResponseOnCompleteEnabled
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return abCheckBox6.Enabled;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                abCheckBox6.Enabled = value;
            }
        }

        public bool RequireResponseOnCompleteChecked
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return abCheckBox6.Checked;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                abCheckBox6.Checked = value;
            }
        }

        private ABCheckBox abCheckBox7;
        private ABCheckBox chkFullLifeCycle;

        private ABCheckBox ChkCorrespondence;
        /// <summary>
        /// True when the template's Duration is 2. DefDuration then treats the box as hours instead
        /// of days.
        /// </summary>
        private bool useDateTime;
        private ABCheckBox ChkRecurrence;
        private TextBox SubTypeID_tb;
        private Button button1;
        private ABCheckBox abCheckBox8;
        /// <summary>
        /// Description waiting for the editor. It is set by DefDescription and copied into the
        /// editor by HtmlEDitorReady.
        /// </summary>
        private string html;
        /// <summary>
        /// Supplied to the constructor. Its first Template row decides useDateTime, and
        /// button1_Click passes it on to AllowModifyDateDialog.
        /// </summary>
        private CTemplateDataset templateDataSet;
        /// <summary>
        /// Factor between stored hours and the days shown in the duration box, for example 48 hours
        /// shown as 2.
        /// </summary>
        const int HOURS_A_DAY = 24;

        public string RecurrenceRunTime
        {
            get
            {
                return recurrenceRunTime;
            }
            set
            {
                recurrenceRunTime = value;
            }
        }

        public long RecurrenceDuration
        {
            get
            {
                return recurrenceDuration;
            }

            set
            {
                recurrenceDuration = value;
            }
        }

        public long RecurrenceSubTypeID
        {
            get
            {
                long value;
                // TryParse leaves 0 when the text is empty or not a number, so this getter returns
                // 0 rather than throwing.
                long.TryParse(SubTypeID_tb.Text, out value);
                return value;
            }
            set
            {
                // The getter reads the text box, not this field, so the box is the value that
                // counts.
                recurrenceSubType = value;
                SubTypeID_tb.Text = recurrenceSubType.ToString();
            }
        }

        public int DocType
        {
            get
            {
                return docType;
            }
            set
            {
                docType = value;
            }
        }

        /// <summary>
        /// Backing field for AllowModifyDates, null until it is first read or set. The designer
        /// starts abCheckBox8 checked while the default object has Allow false; the two agree once
        /// the setter or abCheckBox8_CheckedChanged runs.
        /// </summary>
        private AllowModifyDates m_AllowModifyDates;
        private ComboBox cBAttachmentsWord;
        private Label label7;

        public AllowModifyDates AllowModifyDates
        {
            get
            {
                // This creates a default on first read: not allowed, Field -1 and no values. The
                // same shape is used whenever the option is turned off.
                if (m_AllowModifyDates == null)
                {
                    m_AllowModifyDates = new AllowModifyDates()
                    {
                        Allow = false,
                        Field = -1,
                        Values = new List<long>()
                    };
                }
                return m_AllowModifyDates;
            }
            set
            {
                // If the next line changes the check, abCheckBox8_CheckedChanged runs against this
                // new object. When Allow is false, it resets Field to -1 and Values to an empty
                // list.
                m_AllowModifyDates = value;
                // Assigning through this setter keeps the check box in step with the object's
                // Allow flag.
                abCheckBox8.Checked = m_AllowModifyDates.Allow;
            }
        }
        private System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateOptions));

        /// <summary>
        /// templateDataSet must have at least one Template row, because Template[0] is read below
        /// to choose hours or days.
        /// </summary>
        public TemplateOptions(CTemplateDataset templateDataSet)
        {
            InitializeComponent();
            this.templateDataSet = templateDataSet;
            OKButtonEnabled = true;
            // InitializeComponent turned the delegate bar on; it is turned off here, after that
            // call, so this value is the one that stays.
            ShowDelegateBar = false;
            SetAttachmentControlProperties();
            // This must run after InitializeComponent and before any DefDuration access, because
            // it decides whether the duration box is in hours or in days.
            useDateTime = templateDataSet.Template[0].Duration == 2;
            // These handlers are attached after InitializeComponent, so the designer's default
            // Checked values do not fire them during construction.
            chkFullLifeCycle.CheckedChanged += new EventHandler(chkFullLifeCycle_CheckedChanged);

            ChkCorrespondence.CheckedChanged += new EventHandler(ChkCorrespondence_CheckedChanged);

            ChkRecurrence.CheckedChanged += new EventHandler(ChkRecurrence_CheckedChanged);
            // recurrenceSubType is still 0 here, so the box starts showing 0 and
            // RecurrenceSubTypeID reads 0 until changed.
            SubTypeID_tb.Text = recurrenceSubType.ToString();
            SubTypeID_tb.KeyPress += SubTypeIDOnKeyPress;

            // Only this event applies html to the editor. A description assigned after the event
            // has already fired stays in html and reaches the editor through no other path shown
            // here.
            htmlEditor.LoadComplete += HtmlEDitorReady;
            // This fills the Word attachment list once at startup. Selecting the first item there
            // sets up dotAttach through cBAttachmentsWord_SelectedIndexChanged.
            CBAttachmentsWord_Items(ChkCorrespondence.Checked);
        }

        void SubTypeIDOnKeyPress(object sender, KeyPressEventArgs keyPressEventArgs)
        {
            // Character 8 is backspace. Letting it through means digits can still be deleted,
            // while anything else is dropped, so the box holds only digits. Pasted text is not
            // filtered here.
            if (!char.IsDigit(keyPressEventArgs.KeyChar) && keyPressEventArgs.KeyChar != 8)
            {
                keyPressEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Set html after editor loaded
        /// </summary>
        private void HtmlEDitorReady(object sender, EventArgs e)
        {
            // If no description was set before the editor finished loading, the editor keeps its
            // own initial content.
            if (!string.IsNullOrEmpty(html))
                htmlEditor.Text = html;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout, with sizes, positions and texts taken from the resources. Every check
        /// box inside groupBox1 starts checked, while abCheckBox1 starts unchecked, so a due date
        /// is on by default. The constructor wires the remaining check box handlers after this
        /// runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateOptions));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.cBAttachmentsWord = new System.Windows.Forms.ComboBox();
            this.dotAttach = new SelraNia.Client.UI.Templates.Attachments.ButtonsAttachmentsView();
            this.htmlEditor = new SelraNia.Client.UI.CommonControls.TinyMCEEditor.TinyMCEEditor();
            this.defaultAttachments = new SelraNia.Client.UI.Templates.Attachments.ButtonsAttachmentsView();
            this.label4 = new System.Windows.Forms.Label();
            this.integerUpDown1 = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
            this.btnTaskCC = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.btnTaskTo = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.rcpCC = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
            this.rcpTo = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.abCheckBox8 = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.SubTypeID_tb = new System.Windows.Forms.TextBox();
            this.ChkRecurrence = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.ChkCorrespondence = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.abCheckBox7 = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.abCheckBox6 = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.chkFullLifeCycle = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.abCheckBox4 = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.abCheckBox5 = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.abCheckBox3 = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.abCheckBox2 = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.abCheckBox1 = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.spellCheckTextBox1 = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.mainPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.panel1);
            // 
            // chkBoxPublic
            // 
            resources.ApplyResources(this.chkBoxPublic, "chkBoxPublic");
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.cBAttachmentsWord);
            this.panel1.Controls.Add(this.dotAttach);
            this.panel1.Controls.Add(this.htmlEditor);
            this.panel1.Controls.Add(this.defaultAttachments);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.integerUpDown1);
            this.panel1.Controls.Add(this.btnTaskCC);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.btnTaskTo);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.rcpCC);
            this.panel1.Controls.Add(this.rcpTo);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.abCheckBox1);
            this.panel1.Controls.Add(this.spellCheckTextBox1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cBAttachmentsWord
            // 
            resources.ApplyResources(this.cBAttachmentsWord, "cBAttachmentsWord");
            this.cBAttachmentsWord.FormattingEnabled = true;
            this.cBAttachmentsWord.Name = "cBAttachmentsWord";
            this.cBAttachmentsWord.SelectedIndexChanged += new System.EventHandler(this.cBAttachmentsWord_SelectedIndexChanged);
            // 
            // dotAttach
            // 
            resources.ApplyResources(this.dotAttach, "dotAttach");
            this.dotAttach.BackColor = System.Drawing.Color.Transparent;
            this.dotAttach.CanAddDisplayText = false;
            this.dotAttach.CanAttach = false;
            this.dotAttach.CanOpen = false;
            this.dotAttach.CanRemove = false;
            this.dotAttach.CanSave = false;
            this.dotAttach.Lang = null;
            this.dotAttach.ListImageSize = new System.Drawing.Size(16, 16);
            this.dotAttach.Name = "dotAttach";
            this.dotAttach.Type = null;
            // 
            // htmlEditor
            // 
            resources.ApplyResources(this.htmlEditor, "htmlEditor");
            this.htmlEditor.ControlText = "";
            this.htmlEditor.Name = "htmlEditor";
            this.htmlEditor.RtlOnStartUp = false;
            // 
            // defaultAttachments
            // 
            resources.ApplyResources(this.defaultAttachments, "defaultAttachments");
            this.defaultAttachments.BackColor = System.Drawing.Color.Transparent;
            this.defaultAttachments.CanAddDisplayText = false;
            this.defaultAttachments.CanAttach = false;
            this.defaultAttachments.CanOpen = false;
            this.defaultAttachments.CanRemove = false;
            this.defaultAttachments.CanSave = false;
            this.defaultAttachments.Lang = null;
            this.defaultAttachments.ListImageSize = new System.Drawing.Size(16, 16);
            this.defaultAttachments.Name = "defaultAttachments";
            this.defaultAttachments.Type = null;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // integerUpDown1
            // 
            resources.ApplyResources(this.integerUpDown1, "integerUpDown1");
            this.integerUpDown1.Maximum = int.MaxValue;
            this.integerUpDown1.Name = "integerUpDown1";
            // 
            // btnTaskCC
            // 
            resources.ApplyResources(this.btnTaskCC, "btnTaskCC");
            this.btnTaskCC.Name = "btnTaskCC";
            this.btnTaskCC.Click += new System.EventHandler(this.btnTaskCC_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btnTaskTo
            // 
            resources.ApplyResources(this.btnTaskTo, "btnTaskTo");
            this.btnTaskTo.Name = "btnTaskTo";
            this.btnTaskTo.Click += new System.EventHandler(this.btnTaskTo_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // rcpCC
            // 
            resources.ApplyResources(this.rcpCC, "rcpCC");
            this.rcpCC.BackColor = System.Drawing.Color.Transparent;
            this.rcpCC.BorderColor1 = System.Drawing.SystemColors.ControlDarkDark;
            this.rcpCC.BorderColor2 = System.Drawing.SystemColors.ControlDarkDark;
            this.rcpCC.CDocDataSetSource = null;
            this.rcpCC.Delimiter = ";";
            this.rcpCC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rcpCC.Name = "rcpCC";
            this.rcpCC.Resolver = null;
            this.rcpCC.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            this.rcpCC.ShowResolveButton = false;
            // 
            // rcpTo
            // 
            resources.ApplyResources(this.rcpTo, "rcpTo");
            this.rcpTo.BackColor = System.Drawing.Color.Transparent;
            this.rcpTo.BorderColor1 = System.Drawing.SystemColors.ControlDarkDark;
            this.rcpTo.BorderColor2 = System.Drawing.SystemColors.ControlDarkDark;
            this.rcpTo.CDocDataSetSource = null;
            this.rcpTo.Delimiter = ";";
            this.rcpTo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rcpTo.Name = "rcpTo";
            this.rcpTo.Resolver = null;
            this.rcpTo.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            this.rcpTo.ShowResolveButton = false;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.abCheckBox8);
            this.groupBox1.Controls.Add(this.SubTypeID_tb);
            this.groupBox1.Controls.Add(this.ChkRecurrence);
            this.groupBox1.Controls.Add(this.ChkCorrespondence);
            this.groupBox1.Controls.Add(this.abCheckBox7);
            this.groupBox1.Controls.Add(this.abCheckBox6);
            this.groupBox1.Controls.Add(this.chkFullLifeCycle);
            this.groupBox1.Controls.Add(this.abCheckBox4);
            this.groupBox1.Controls.Add(this.abCheckBox5);
            this.groupBox1.Controls.Add(this.abCheckBox3);
            this.groupBox1.Controls.Add(this.abCheckBox2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // abCheckBox8
            // 
            resources.ApplyResources(this.abCheckBox8, "abCheckBox8");
            this.abCheckBox8.Checked = true;
            this.abCheckBox8.CheckState = System.Windows.Forms.CheckState.Checked;
            this.abCheckBox8.Name = "abCheckBox8";
            this.abCheckBox8.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.abCheckBox8.CheckedChanged += new System.EventHandler(this.abCheckBox8_CheckedChanged);
            // 
            // SubTypeID_tb
            // 
            resources.ApplyResources(this.SubTypeID_tb, "SubTypeID_tb");
            this.SubTypeID_tb.Name = "SubTypeID_tb";
            // 
            // ChkRecurrence
            // 
            resources.ApplyResources(this.ChkRecurrence, "ChkRecurrence");
            this.ChkRecurrence.Checked = true;
            this.ChkRecurrence.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkRecurrence.Name = "ChkRecurrence";
            this.ChkRecurrence.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // ChkCorrespondence
            // 
            resources.ApplyResources(this.ChkCorrespondence, "ChkCorrespondence");
            this.ChkCorrespondence.Checked = true;
            this.ChkCorrespondence.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkCorrespondence.Name = "ChkCorrespondence";
            this.ChkCorrespondence.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // abCheckBox7
            // 
            resources.ApplyResources(this.abCheckBox7, "abCheckBox7");
            this.abCheckBox7.Checked = true;
            this.abCheckBox7.CheckState = System.Windows.Forms.CheckState.Checked;
            this.abCheckBox7.Name = "abCheckBox7";
            this.abCheckBox7.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // abCheckBox6
            // 
            resources.ApplyResources(this.abCheckBox6, "abCheckBox6");
            this.abCheckBox6.Checked = true;
            this.abCheckBox6.CheckState = System.Windows.Forms.CheckState.Checked;
            this.abCheckBox6.Name = "abCheckBox6";
            this.abCheckBox6.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // chkFullLifeCycle
            // 
            resources.ApplyResources(this.chkFullLifeCycle, "chkFullLifeCycle");
            this.chkFullLifeCycle.Checked = true;
            this.chkFullLifeCycle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFullLifeCycle.Name = "chkFullLifeCycle";
            this.chkFullLifeCycle.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // abCheckBox4
            // 
            resources.ApplyResources(this.abCheckBox4, "abCheckBox4");
            this.abCheckBox4.Checked = true;
            this.abCheckBox4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.abCheckBox4.Name = "abCheckBox4";
            this.abCheckBox4.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // abCheckBox5
            // 
            resources.ApplyResources(this.abCheckBox5, "abCheckBox5");
            this.abCheckBox5.Checked = true;
            this.abCheckBox5.CheckState = System.Windows.Forms.CheckState.Checked;
            this.abCheckBox5.Name = "abCheckBox5";
            this.abCheckBox5.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // abCheckBox3
            // 
            resources.ApplyResources(this.abCheckBox3, "abCheckBox3");
            this.abCheckBox3.Checked = true;
            this.abCheckBox3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.abCheckBox3.Name = "abCheckBox3";
            this.abCheckBox3.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // abCheckBox2
            // 
            resources.ApplyResources(this.abCheckBox2, "abCheckBox2");
            this.abCheckBox2.Checked = true;
            this.abCheckBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.abCheckBox2.Name = "abCheckBox2";
            this.abCheckBox2.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // abCheckBox1
            // 
            resources.ApplyResources(this.abCheckBox1, "abCheckBox1");
            this.abCheckBox1.Name = "abCheckBox1";
            this.abCheckBox1.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.abCheckBox1.CheckedChanged += new System.EventHandler(this.abCheckBox1_CheckedChanged);
            // 
            // spellCheckTextBox1
            // 
            resources.ApplyResources(this.spellCheckTextBox1, "spellCheckTextBox1");
            this.spellCheckTextBox1.Name = "spellCheckTextBox1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // TemplateOptions
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "TemplateOptions";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// rcpTo.OpenGAL gets the To caption from resources; btnTaskCC_Click does the same for
        /// rcpCC with the CC caption.
        /// </summary>
        private void btnTaskTo_Click(object sender, EventArgs e)
        {
            rcpTo.OpenGAL(Properties.Resources.GALButtonText_To);
        }

        private void btnTaskCC_Click(object sender, EventArgs e)
        {
            rcpCC.OpenGAL(Properties.Resources.GALButtonText_CC);
        }

        /// <summary>
        /// abCheckBox1 means "no due date", so checking it disables the duration.
        /// </summary>
        private void abCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (abCheckBox1.Checked)
            {
                integerUpDown1.Enabled = false;
            }
            else
            {
                integerUpDown1.Enabled = true;
            }
        }

        private void chkFullLifeCycle_CheckedChanged(object sender, EventArgs e)
        {
            // A full life cycle forces reject, forward, skip approvals and require-response on and
            // enabled. Turning it off forces them off and disabled.
            abCheckBox2.Checked = abCheckBox2.Enabled = chkFullLifeCycle.Checked;
            abCheckBox3.Checked = abCheckBox3.Enabled = chkFullLifeCycle.Checked;
            abCheckBox5.Checked = abCheckBox5.Enabled = chkFullLifeCycle.Checked;
            abCheckBox6.Checked = abCheckBox6.Enabled = chkFullLifeCycle.Checked;
            // Correspondence and recurrence are available only without a full life cycle, and both
            // are cleared either way. Clearing correspondence fires its handler, which rebuilds
            // the Word attachment list.
            ChkCorrespondence.Enabled = ChkRecurrence.Enabled = !chkFullLifeCycle.Checked;
            ChkCorrespondence.Checked = ChkRecurrence.Checked = false;
            // A full life cycle turns on the due date. Setting this box fires
            // abCheckBox1_CheckedChanged, which enables or disables the duration box to match.
            abCheckBox1.Checked = !chkFullLifeCycle.Checked;
        }

        private void ChkCorrespondence_CheckedChanged(object sender, EventArgs e)
        {
            CBAttachmentsWord_Items(ChkCorrespondence.Checked);
        }

        /// <summary>
        /// Worked case: with flag false and docType not correspondence, the list is NotificationH
        /// then NotificationE, and NotificationH is selected. With flag true it is WordTemplate,
        /// NotificationH, NotificationE, and selecting WordTemplate sets dotAttach to Document with
        /// links allowed.
        /// </summary>
        private void CBAttachmentsWord_Items(bool flag = false)
        {
            cBAttachmentsWord.Items.Clear();
            // For correspondence, the Word template entry comes first and becomes the default
            // selection. Otherwise the Hebrew notification is the default.
            if (flag || docType == (int)DocTypeEnum.Correspondence)
            {
                cBAttachmentsWord.Items.Add(new Item(Properties.Resources.WordTemplate, AttachmentTypeEnum.Document, 'n'));
                dotAttach.ContextFilter = new[] { AttachmentContextEnum.FileTemplate };
            }
            else
            {
                dotAttach.ContextFilter = new[] { AttachmentContextEnum.Recipient };
                dotAttach.Lang = "he-IL";
                dotAttach.AllowLinks = false;
            }
            cBAttachmentsWord.Items.Add(new Item(Properties.Resources.NotificationH, AttachmentTypeEnum.Notification, 'H'));
            cBAttachmentsWord.Items.Add(new Item(Properties.Resources.NotificationE, AttachmentTypeEnum.Notification, 'E'));
            // Selecting index 0 fires SelectedIndexChanged. That handler overrides the
            // ContextFilter, Lang and link settings made above. Items always holds at least the
            // two notification entries, so index 0 exists.
            cBAttachmentsWord.SelectedItem = cBAttachmentsWord.Items[0];
        }

        private void ChkRecurrence_CheckedChanged(object sender, EventArgs e)
        {
            SubTypeID_tb.Enabled = ChkRecurrence.Checked;
        }

        /// <summary>
        /// Runs once from the constructor, before the Word list is built. The list's first
        /// selection then overwrites dotAttach's main type and context filter set here.
        /// </summary>
        private void SetAttachmentControlProperties()
        {
            defaultAttachments.MainAttachmentType = AttachmentTypeEnum.DocBodyHtmlUtf8;
            defaultAttachments.LinkAttachmentType = AttachmentTypeEnum.DocBodyHtmlUtf8Link;
            defaultAttachments.ContextFilter = new AttachmentContextEnum[1];

            dotAttach.MainAttachmentType = AttachmentTypeEnum.Document;
            dotAttach.LinkAttachmentType = AttachmentTypeEnum.FileTemplate;
            dotAttach.UrlAttachmentType = AttachmentTypeEnum.UrlTemplate;
            // The same template-only filter is set again when the Document item is selected,
            // because choosing a notification replaces it.
            dotAttach.FileDialogFilter = dotAttach.LinkDialogFilter = "Word Templates|*.dot;*.dotx;*.dotm";
            // A single item allows only one template or document attachment.
            dotAttach.SingleItem = true;
        }

        /// <summary>
        /// Takes no data source; the dialog is filled through its properties instead.
        /// </summary>
        public override void Bind(object dataSource)
        {
        }

        /// <summary>
        /// CloseDialog calls this just before closing. It resolves both boxes first and only then
        /// commits each box's current edit.
        /// </summary>
        protected void ResolveAll()
        {
            rcpTo.ResolveAll();
            rcpCC.ResolveAll();
            rcpTo.EndCurrentEdit();
            rcpCC.EndCurrentEdit();
        }

        /// <summary>
        /// Order matters: editor state is captured first, then recipients are resolved, then the
        /// dialog closes, so every value callers read afterwards is already final.
        /// </summary>
        protected override void CloseDialog(object sender, EventArgs e)
        {
            // Emptiness is judged on the editor's trimmed ControlText. Markup with no visible text
            // therefore counts as an empty description, while the HTML is still kept in
            // descriptionHtml.
            if (htmlEditor == null || htmlEditor.Text == null || String.IsNullOrEmpty(htmlEditor.ControlText.Trim()))
            {
                descriptionIsEmpty = true;
            }
            else
            {
                descriptionIsEmpty = false;
            }
            descriptionHtml = htmlEditor.Text;
            // Names are resolved and edits committed before Close, so GetToUsers and GetCCUsers
            // also include names that were typed but not yet resolved.
            ResolveAll();
            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Opens the date field dialog modally with the same dataset. Any result other than OK
            // leaves AllowModifyDates as it was.
            AllowModifyDateDialog f = new AllowModifyDateDialog(templateDataSet);
            if (f.ShowDialog() == DialogResult.OK)
            {
                AllowModifyDates _AllowModifyDates = f.AllowModifyDates;
                // The check box, not the sub-dialog, decides Allow. When it is off, Field and
                // Values are reset to the defaults.
                _AllowModifyDates.Allow = abCheckBox8.Checked;
                if (!_AllowModifyDates.Allow)
                {
                    _AllowModifyDates.Field = -1;
                    _AllowModifyDates.Values = new List<long>();
                }
                // This goes through the property setter so the check box stays in step.
                AllowModifyDates = _AllowModifyDates;
            }
        }

        private void abCheckBox8_CheckedChanged(object sender, EventArgs e)
        {
            // The date-field picker is usable only while editable dates are allowed. Turning the
            // option off discards the chosen field and values.
            button1.Enabled = abCheckBox8.Checked;
            // Reading through the AllowModifyDates getter creates the default object when none
            // exists, so these lines never work on null.
            AllowModifyDates.Allow = abCheckBox8.Checked;
            if (!AllowModifyDates.Allow)
            {
                AllowModifyDates.Field = -1;
                AllowModifyDates.Values = new List<long>();
            }
        }

        private void cBAttachmentsWord_SelectedIndexChanged(object sender, EventArgs e)
        {
            Item item = (Item)cBAttachmentsWord.SelectedItem;
            // With no selection, such as right after Items.Clear, the first entry's type and
            // context are applied without changing Lang, filters or links.
            if (item == null && cBAttachmentsWord.Items.Count > 0)
            {
                item = (Item)cBAttachmentsWord.Items[0];
                dotAttach.MainAttachmentType = item.Value;
                dotAttach.ContextFilter = new[] { AttachmentInfo.GetContext(item.Value) };
                dotAttach.RefreshData();
            }
            else if (item != null)
            {
                dotAttach.MainAttachmentType = item.Value;
                dotAttach.ContextFilter = new[] { AttachmentInfo.GetContext(item.Value) };
                // Document appears only in the correspondence list. It sets the template file
                // filter again and allows links, and leaves Lang as it was.
                if (item.Value == AttachmentTypeEnum.Document)
                {
                    dotAttach.FileDialogFilter = dotAttach.LinkDialogFilter = "Word Templates|*.dot;*.dotx;*.dotm";
                    dotAttach.RefreshData();
                    dotAttach.AllowLinks = true;
                }
                else
                {
                    // Only 'E' gives English. Any other language char, including 'H', falls back
                    // to Hebrew.
                    dotAttach.Lang = item.langChar == 'E' ? "en-US" : "he-IL";
                    dotAttach.FileDialogFilter = dotAttach.LinkDialogFilter = "Word Documents|*.dot;*.dotx;*.doc;*.docx";
                    dotAttach.RefreshData();
                    dotAttach.AllowLinks = false;
                }
            }
        }

        /// <summary>
        /// This is a combo box entry. ToString supplies the shown text, Value is the attachment
        /// type, and langChar picks the notification language.
        /// </summary>
        private class Item
        {
            public string Name;
            public AttachmentTypeEnum Value;
            public char langChar;

            public Item(string name, AttachmentTypeEnum value, char lang)
            {
                Name = name;
                Value = value;
                langChar = lang;
            }
            public override string ToString()
            {
                return Name;
            }
        }
    }
}
