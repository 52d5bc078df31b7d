/*
 * Edits the default values that one chosen lookup value of an influencing field applies to a
 * template. These cover the system fields (subject, description, duration, start date, TO/CC
 * recipients) and the template's other custom fields. BindData copies the template's
 * FieldsDefaults table into _result, fills the lookup combo, builds the custom-field grid from the
 * Fields table, and loads the stored rows for the selected lookup value. The grid edit handlers
 * keep customFieldValues, keyed by custom field ID, in step with the grid, and raiseDirty and the
 * grid handlers set _isDirty. On OK, on a confirmed close, or when the lookup choice changes while
 * dirty, saveValues deletes and rewrites that lookup's rows in _result through handleFieldRow;
 * callers read the result from InfluencingFieldsValues.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using SelraNia.Client.Common.Utils;
using System.Drawing;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelraNia.Client.UI.HtmlEditor;
using Janus.Windows.UI.Dock;
using UI = Janus.Windows.UI;
using Janus.Windows.GridEX;
using Janus.Windows.CalendarCombo;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.UI.Properties;
using SelraNia.Client.Common;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Documents.CommonControls;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.UI.Templates.Dialogs
{
	/// <summary>
	/// BindData has to run before any save or grid edit, since saveValues, handleFieldRow and the
	/// grid handlers all read _dataSource, _result and the grid table it creates.
	/// </summary>
	public class InfluencingFieldDialog : BaseOkCancelDialog
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox grpSystemFields;
		private System.Windows.Forms.CheckBox chkRecipients;
		private System.Windows.Forms.CheckBox chkDuration;
		private System.Windows.Forms.CheckBox chkDescription;
		private System.Windows.Forms.CheckBox chkSubject;
		private string descriptionHtml;
		private bool descriptionIsEmpty = false;
		private HtmlEditor.HtmlEditor txtDescription;
		private Janus.Windows.GridEX.EditControls.IntegerUpDown intDuration;
		private System.Windows.Forms.Button btnTaskCC;
		private System.Windows.Forms.Button btnTaskTo;
		private CommonControls.RecipientsBoxV2 rcpCC;
		private CommonControls.RecipientsBoxV2 rcpTo;
		private CommonControls.RecipientsBoxV2 rcpCustom;
		/// <summary>
		/// Created anew by InitCustomEdit for each MULTILOOKUP cell edit and read back by
		/// EndCustomEdit and CellEdited; it is null until the first such edit.
		/// </summary>
		private Janus.Windows.GridEX.EditControls.CheckedComboBox checkedComboBox;
		/// <summary>
		/// Created anew by InitCustomEdit for each FLOAT cell edit; CellEdited copies its trimmed
		/// text into the grid and customFieldValues.
		/// </summary>
		private ABJanusNumericEditBox numericEditBox;
		private Janus.Windows.GridEX.GridEXLayout checkedComboBox_DesignTimeLayout;
		/// <summary>
		/// Template dataset passed to BindData. Template row 0 supplies TemplateID and Duration,
		/// Fields feeds the grid, LookupValues feeds the lookup editors, and IdNameFieldsDefaults
		/// receives ID|name pairs on save.
		/// </summary>
		private SelraNia.Common.ClientDataSets.CTemplateDataset _dataSource;
		/// <summary>
		/// Working copy of FieldsDefaults. All edits land here rather than in the dataset's own
		/// table, and it holds rows for every lookup value, not just the selected one.
		/// </summary>
		private DataTable _result;
		private SpellCheckTextBox txtSubject;
		private ABJanusGrid gridCustomFields;
		private ComboBox cbLookupValue;
		/// <summary>
		/// ID of the influencing field being edited; _result rows are matched on it, and the grid
		/// leaves out this field and fields whose LookupParentID equals it.
		/// </summary>
		private long _fieldID;
		/// <summary>
		/// Set by raiseDirty and the grid edit handlers; it decides whether FormClosing prompts and
		/// whether a lookup switch saves first.
		/// </summary>
		private bool _isDirty;
		private ABDateOnlyCalendarCombo dc_startDate;
		private System.Windows.Forms.CheckBox chk_startDate;
		/// <summary>
		/// True when the template's Duration column equals 2. In that case DefDuration treats the
		/// editor value as hours; otherwise it treats it as days times 24.
		/// </summary>
		private bool _useDateTime;
		private IContainer components;
		/// <summary>
		/// Pending value per custom field ID, in a form that depends on the field type. TEXT and
		/// FLOAT hold text. BOOL holds "1"/"0" or localized True/False text. DATE holds a DateTime,
		/// LOOKUP holds "text, id", MULTILOOKUP holds "[id,id]", and USER holds a
		/// List&lt;IResolvable&gt;. saveValues writes only fields present here whose grid row is
		/// enabled.
		/// </summary>
		private Dictionary<long, object> customFieldValues = new Dictionary<long, object>();
		/// <summary>
		/// Maps each combo index to its (lookup ID, text) pair, so cbLookupValue.SelectedIndex
		/// yields the lookup ID.
		/// </summary>
		private Dictionary<long, KeyValuePair<long, string>> _lookupValues = new Dictionary<long, KeyValuePair<long, string>>();

		#region c'tors

		/// <summary>
		/// Turns on the OK button from the start and shows the delegate bar; no data is loaded
		/// until BindData runs.
		/// </summary>
		public InfluencingFieldDialog() : base ()
		{
			InitializeComponent();
			OKButtonEnabled = true;
			ShowDelegateBar = true;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer layout. Each system edit control and checkbox is wired to raiseDirty, the GAL
		/// buttons and cbLookupValue have their own handlers, and rcpCustom gets no change handler.
		/// The grid's edit events drive the custom-field handlers further down.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfluencingFieldDialog));
			Janus.Windows.GridEX.GridEXLayout gridCustomFields_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			this.panel1 = new System.Windows.Forms.Panel();
			this.grpSystemFields = new System.Windows.Forms.GroupBox();
			this.dc_startDate = new SelraNia.Client.UI.CommonControls.ABDateOnlyCalendarCombo();
			this.chk_startDate = new System.Windows.Forms.CheckBox();
			this.chkRecipients = new System.Windows.Forms.CheckBox();
			this.chkDuration = new System.Windows.Forms.CheckBox();
			this.chkDescription = new System.Windows.Forms.CheckBox();
			this.chkSubject = new System.Windows.Forms.CheckBox();
			this.txtDescription = new SelraNia.Client.UI.HtmlEditor.HtmlEditor();
			this.intDuration = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
			this.btnTaskCC = new System.Windows.Forms.Button();
			this.btnTaskTo = new System.Windows.Forms.Button();
			this.rcpCC = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
			this.rcpTo = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
			this.txtSubject = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
			this.cbLookupValue = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.gridCustomFields = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
			this.rcpCustom = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
			this.mainPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.grpSystemFields.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridCustomFields)).BeginInit();
			this.SuspendLayout();
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.panel1);
			resources.ApplyResources(this.mainPanel, "mainPanel");
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.grpSystemFields);
			this.panel1.Controls.Add(this.cbLookupValue);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.groupBox1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// grpSystemFields
			// 
			this.grpSystemFields.Controls.Add(this.dc_startDate);
			this.grpSystemFields.Controls.Add(this.chk_startDate);
			this.grpSystemFields.Controls.Add(this.chkRecipients);
			this.grpSystemFields.Controls.Add(this.chkDuration);
			this.grpSystemFields.Controls.Add(this.chkDescription);
			this.grpSystemFields.Controls.Add(this.chkSubject);
			this.grpSystemFields.Controls.Add(this.txtDescription);
			this.grpSystemFields.Controls.Add(this.intDuration);
			this.grpSystemFields.Controls.Add(this.btnTaskCC);
			this.grpSystemFields.Controls.Add(this.btnTaskTo);
			this.grpSystemFields.Controls.Add(this.rcpCC);
			this.grpSystemFields.Controls.Add(this.rcpTo);
			this.grpSystemFields.Controls.Add(this.txtSubject);
			resources.ApplyResources(this.grpSystemFields, "grpSystemFields");
			this.grpSystemFields.Name = "grpSystemFields";
			this.grpSystemFields.TabStop = false;
			// 
			// dc_startDate
			// 
			resources.ApplyResources(this.dc_startDate, "dc_startDate");
			this.dc_startDate.DropDownCalendar.DayOfWeekAbbreviation = ((Janus.Windows.CalendarCombo.DayOfWeekAbbreviation)(resources.GetObject("dc_startDate.DropDownCalendar.DayOfWeekAbbreviation")));
			this.dc_startDate.DropDownCalendar.FirstDayOfWeek = ((Janus.Windows.CalendarCombo.CalendarDayOfWeek)(resources.GetObject("dc_startDate.DropDownCalendar.FirstDayOfWeek")));
			this.dc_startDate.DropDownCalendar.Font = ((System.Drawing.Font)(resources.GetObject("dc_startDate.DropDownCalendar.Font")));
			this.dc_startDate.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("dc_startDate.DropDownCalendar.HeaderFont")));
			this.dc_startDate.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.VS2005;
			this.dc_startDate.IsNullDate = true;
			this.dc_startDate.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dc_startDate.Name = "dc_startDate";
			this.dc_startDate.Nullable = true;
			this.dc_startDate.ShowNullButton = true;
			this.dc_startDate.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.VS2005;
			this.dc_startDate.NoneButtonClick += new System.EventHandler(this.raiseDirty);
			this.dc_startDate.ValueChanged += new System.EventHandler(this.raiseDirty);
			// 
			// chk_startDate
			// 
			resources.ApplyResources(this.chk_startDate, "chk_startDate");
			this.chk_startDate.Name = "chk_startDate";
			this.chk_startDate.UseVisualStyleBackColor = true;
			this.chk_startDate.Click += new System.EventHandler(this.raiseDirty);
			// 
			// chkRecipients
			// 
			resources.ApplyResources(this.chkRecipients, "chkRecipients");
			this.chkRecipients.Name = "chkRecipients";
			this.chkRecipients.UseVisualStyleBackColor = true;
			this.chkRecipients.Click += new System.EventHandler(this.raiseDirty);
			// 
			// chkDuration
			// 
			resources.ApplyResources(this.chkDuration, "chkDuration");
			this.chkDuration.Name = "chkDuration";
			this.chkDuration.UseVisualStyleBackColor = true;
			this.chkDuration.Click += new System.EventHandler(this.raiseDirty);
			// 
			// chkDescription
			// 
			resources.ApplyResources(this.chkDescription, "chkDescription");
			this.chkDescription.Name = "chkDescription";
			this.chkDescription.UseVisualStyleBackColor = true;
			this.chkDescription.Click += new System.EventHandler(this.raiseDirty);
			// 
			// chkSubject
			// 
			resources.ApplyResources(this.chkSubject, "chkSubject");
			this.chkSubject.Name = "chkSubject";
			this.chkSubject.UseVisualStyleBackColor = true;
			this.chkSubject.Click += new System.EventHandler(this.raiseDirty);
			// 
			// txtDescription
			// 
			this.txtDescription.DefaultComposeSettings.BackColor = System.Drawing.Color.White;
			this.txtDescription.DefaultComposeSettings.DefaultFont = new System.Drawing.Font("Arial", 10F);
			this.txtDescription.DefaultComposeSettings.Enabled = false;
			this.txtDescription.DefaultComposeSettings.ForeColor = System.Drawing.Color.Black;
			this.txtDescription.DefaultPreamble = SelraNia.Client.UI.HtmlEditor.EncodingType.UTF8;
			this.txtDescription.DocumentEncoding = SelraNia.Client.UI.HtmlEditor.EncodingType.WindowsCurrent;
			this.txtDescription.IsAnsiStreamAlwaysUsed = true;
			this.txtDescription.IsDesignMode = true;
			this.txtDescription.IsDivOnEnter = true;
			resources.ApplyResources(this.txtDescription, "txtDescription");
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtDescription.SelectionBackColor = System.Drawing.Color.Empty;
			this.txtDescription.SelectionBullets = false;
			this.txtDescription.SelectionFont = null;
			this.txtDescription.SelectionForeColor = System.Drawing.Color.Empty;
			this.txtDescription.SelectionNumbering = false;
			this.txtDescription.TextChanged += new System.EventHandler(this.raiseDirty);
			this.txtDescription.KeyUp += new System.Windows.Forms.KeyEventHandler(this.raiseDirty);
			// 
			// intDuration
			// 
			resources.ApplyResources(this.intDuration, "intDuration");
			this.intDuration.Maximum = int.MaxValue;
			this.intDuration.Name = "intDuration";
			this.intDuration.ValueChanged += new System.EventHandler(this.raiseDirty);
			// 
			// btnTaskCC
			// 
			resources.ApplyResources(this.btnTaskCC, "btnTaskCC");
			this.btnTaskCC.Name = "btnTaskCC";
			this.btnTaskCC.Click += new System.EventHandler(this.btnTaskCC_Click);
			// 
			// btnTaskTo
			// 
			resources.ApplyResources(this.btnTaskTo, "btnTaskTo");
			this.btnTaskTo.Name = "btnTaskTo";
			this.btnTaskTo.Click += new System.EventHandler(this.btnTaskTo_Click);
			// 
			// rcpCC
			// 
			this.rcpCC.BackColor = System.Drawing.Color.Transparent;
			this.rcpCC.BorderColor1 = System.Drawing.SystemColors.ControlDarkDark;
			this.rcpCC.BorderColor2 = System.Drawing.SystemColors.ControlDarkDark;
			this.rcpCC.CDocDataSetSource = null;
			this.rcpCC.Delimiter = ";";
			resources.ApplyResources(this.rcpCC, "rcpCC");
			this.rcpCC.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rcpCC.Name = "rcpCC";
			this.rcpCC.Resolver = null;
			this.rcpCC.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
			this.rcpCC.ShowResolveButton = false;
			this.rcpCC.NamesChanged += new System.EventHandler(this.raiseDirty);
			// 
			// rcpTo
			// 
			this.rcpTo.BackColor = System.Drawing.Color.Transparent;
			this.rcpTo.BorderColor1 = System.Drawing.SystemColors.ControlDarkDark;
			this.rcpTo.BorderColor2 = System.Drawing.SystemColors.ControlDarkDark;
			this.rcpTo.CDocDataSetSource = null;
			this.rcpTo.Delimiter = ";";
			resources.ApplyResources(this.rcpTo, "rcpTo");
			this.rcpTo.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rcpTo.Name = "rcpTo";
			this.rcpTo.Resolver = null;
			this.rcpTo.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
			this.rcpTo.ShowResolveButton = false;
			this.rcpTo.NamesChanged += new System.EventHandler(this.raiseDirty);
			// 
			// txtSubject
			// 
			resources.ApplyResources(this.txtSubject, "txtSubject");
			this.txtSubject.Name = "txtSubject";
			this.txtSubject.TextChanged += new System.EventHandler(this.raiseDirty);
			// 
			// cbLookupValue
			// 
			this.cbLookupValue.FormattingEnabled = true;
			resources.ApplyResources(this.cbLookupValue, "cbLookupValue");
			this.cbLookupValue.Name = "cbLookupValue";
			this.cbLookupValue.SelectedIndexChanged += new System.EventHandler(this.cbLookupValue_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.gridCustomFields);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// gridCustomFields
			// 
			this.gridCustomFields.ColumnAutoResize = true;
			resources.ApplyResources(gridCustomFields_DesignTimeLayout, "gridCustomFields_DesignTimeLayout");
			this.gridCustomFields.DesignTimeLayout = gridCustomFields_DesignTimeLayout;
			resources.ApplyResources(this.gridCustomFields, "gridCustomFields");
			this.gridCustomFields.GroupByBoxVisible = false;
			this.gridCustomFields.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
			this.gridCustomFields.Name = "gridCustomFields";
			this.gridCustomFields.SelectedDataRows = ((System.Collections.Generic.List<object>)(resources.GetObject("gridCustomFields.SelectedDataRows")));
			this.gridCustomFields.TabKeyBehavior = Janus.Windows.GridEX.TabKeyBehavior.ColumnNavigation;
			this.gridCustomFields.VisualStyle = Janus.Windows.GridEX.VisualStyle.VS2005;
			this.gridCustomFields.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridCustomFields_CellEdited);
			this.gridCustomFields.EditingCell += new Janus.Windows.GridEX.EditingCellEventHandler(this.gridCustomFields_EditingCell);
			this.gridCustomFields.DropDownHide += new Janus.Windows.GridEX.DropDownHideEventHandler(this.gridCustomFields_DropDownHide);
			this.gridCustomFields.InitCustomEdit += new Janus.Windows.GridEX.InitCustomEditEventHandler(this.gridCustomFields_InitCustomEdit);
			this.gridCustomFields.EndCustomEdit += new Janus.Windows.GridEX.EndCustomEditEventHandler(this.gridCustomFields_EndCustomEdit);
			// 
			// rcpCustom
			// 
			this.rcpCustom.BackColor = System.Drawing.Color.Transparent;
			this.rcpCustom.BorderColor1 = System.Drawing.Color.Empty;
			this.rcpCustom.BorderColor2 = System.Drawing.Color.Empty;
			this.rcpCustom.CDocDataSetSource = null;
			this.rcpCustom.Delimiter = ";";
			resources.ApplyResources(this.rcpCustom, "rcpCustom");
			this.rcpCustom.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rcpCustom.Name = "rcpCustom";
			this.rcpCustom.Resolver = null;
			this.rcpCustom.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
			this.rcpCustom.ShowResolveButton = false;
			// 
			// InfluencingFieldDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "InfluencingFieldDialog";
			this.ShowBottomPanel = true;
			this.ShowDelegateBar = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.gridCustomFields_FormClosing);
			this.mainPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.grpSystemFields.ResumeLayout(false);
			this.grpSystemFields.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridCustomFields)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region public properties

		/// <summary>
		/// Resolver to use for finding addresses
		/// </summary>
		public SelraNia.Client.Common.Resolve.IResolver Resolver
		{
			// Read from rcpTo only; the setter gives all three recipient boxes the same resolver,
			// so this value stands for all of them.
			get
			{
				return this.rcpTo.Resolver;
			}
			set
			{
				// Must be assigned before BindData, because initSystemFields and initCustomFields
				// call Resolver.ResolveUserName to turn stored user IDs back into recipients.
				this.rcpTo.Resolver = this.rcpCC.Resolver = this.rcpCustom.Resolver = value;
			}
		}

		/// <summary>
		/// Gets or sets the subject of this task
		/// </summary>
		public string DefSubject
		{
			get { return this.txtSubject.Text; }
			set
			{
				// Changing the text raises TextChanged, which raiseDirty turns into a ticked or
				// unticked chkSubject and a dirty dialog.
				this.txtSubject.Text = value;
			}
		}

		/// <summary>
		/// Definition's body
		/// </summary>
		public string DefDescription
		{
			get { return descriptionHtml; }
			set
			{
				// A null or empty value leaves the editor as it is; load errors are logged rather
				// than thrown.
				try
				{
					if (!String.IsNullOrEmpty(value))
					{
						this.txtDescription.LoadDocument(value);
					}
				}
				catch (Exception ex)
				{
					SelraNia.Common.Logging.Log.ClientLog.Error("Set HtmlContent failed.", ex);
				}
			}

		}

		/// <summary>
		/// Indicates whether the definition's body is empty
		/// </summary>
		public bool DefDescriptionIsEmpty
		{
			get { return descriptionIsEmpty; }
		}

        /// <summary>
        /// Number of hours in duration
        /// </summary>
        public int DefDuration
        {
            // Reads the editor's Text, not its Value. When _useDateTime is false the figure is
            // taken as days and returned in hours, e.g. 3 becomes 72; otherwise the text is
            // returned as hours. int.Parse throws if the text is empty or not a whole number.
            get
            {
                if (!_useDateTime)
                {
                    return int.Parse(intDuration.Text) * 24;
                }
                else
                {
                    return int.Parse(intDuration.Text);
                }
            }
            set
            {
                // The inverse of the getter. When _useDateTime is false, hours become days by
                // integer division, so 50 hours shows as 2 and the extra 2 hours are lost.
                intDuration.Value = this._useDateTime ? value : value / 24;
            }
        }

        /// <summary>
		/// Sets the names of recipient for this task definition
		/// </summary>
		/// <param name="list"></param>
		public void SetToUsers(List<string> list)
		{
			// The names are added unresolved; ResolveAll, which saveValues calls first, resolves
			// them before ResolvedNames is read.
			this.rcpTo.AddUnresolvedNames(list, true, false);
		}

		/// <summary>
		/// Gets list of recipients for this task definition
		/// </summary>
		/// <returns></returns>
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
		/// Gets or sets whether the custom fields group is enabled
		/// </summary>
		public bool EnableOptionGroup
		{
			// Disabling groupBox1 disables the custom-field grid inside it; the system fields in
			// grpSystemFields sit in panel1 and are not affected.
			get { return groupBox1.Enabled; }
			set
			{
				groupBox1.Enabled = value;
			}
		}

        /// <summary>
        /// Lookup ID of the value chosen in cbLookupValue. InitValues, saveValues and
        /// handleFieldRow filter _result by it, and BuildLookupValuesList and the combo's change
        /// handler set it.
        /// </summary>
        public long SelectedLookupID
        {
            get;
            set;
        }

        public DataTable InfluencingFieldsValues
        {
            get
            {
                // Null until BindData runs; afterwards it is the edited copy of FieldsDefaults.
                return this._result;
            }
        }

		#endregion

		#region public methods

		/// <summary>
		/// Binds data to the dialog.
		/// </summary>
		/// <param name="dataSource"></param>
		public override void Bind(object dataSource)
		{
		}

		/// <summary>
		/// Binds data to the dialog.
		/// </summary>
        public void BindData(List<KeyValuePair<long, string>> rows, long fieldID, CTemplateDataset dsTemplate)
		{
            // Order matters. _result and _useDateTime must exist before InitValues, the combo must
            // be filled so SelectedLookupID is set, and the grid must be built because InitValues
            // returns early while the grid has no data source.
            this._dataSource = dsTemplate;
            this._fieldID = fieldID;
            // Copy() keeps the dialog's edits off the dataset's own FieldsDefaults table.
            this._result = dsTemplate.FieldsDefaults.Copy();
            // Reads row 0 of Template, so the dataset needs at least one template row.
            this._useDateTime = this._dataSource.Template[0].Duration == 2;
            this.BuildLookupValuesList(rows);
            this.BuildCustomFieldsGrid();
            this.InitValues();
		}

        /// <summary>
        /// Entries are appended, and the running index i is the key in _lookupValues, so combo
        /// position n maps to the nth pair in rows. Null or empty input leaves the combo empty and
        /// SelectedLookupID unchanged.
        /// </summary>
        private void BuildLookupValuesList(List<KeyValuePair<long, string>> rows)
        {
            int i = 0;
            
            if (rows == null || rows.Count == 0)
            {
                return;
            }

            foreach (var row in rows)
            {
                this.cbLookupValue.Items.Add(row.Value);
                this._lookupValues.Add(i++, new KeyValuePair<long,string>(row.Key, row.Value));
            }

            if (this.cbLookupValue.Items.Count > 0)
            {
                // Setting SelectedIndex raises SelectedIndexChanged, whose handler also sets
                // SelectedLookupID and calls InitValues. On the first bind the grid has no data
                // source yet, so that InitValues returns at once and the real load happens in
                // BindData.
                this.cbLookupValue.SelectedIndex = 0;
                this.SelectedLookupID = this._lookupValues[this.cbLookupValue.SelectedIndex].Key;
            }
        }

        /// <summary>
        /// Builds the grid table from the non-read-only Fields rows with USAGE 1 or 2, sorted by
        /// SortIndex. It leaves out the influencing field itself, fields whose LookupParentID
        /// equals it, read-only and influencing fields, and DATE fields with a positive Extra
        /// value.
        /// </summary>
        private void BuildCustomFieldsGrid()
        {
            string filter = "ISREADONLY = 0 AND (USAGE = 1 OR USAGE = 2)";
            string sort = "SortIndex";

            DataView dv = new DataView(this._dataSource.Fields, filter, sort, DataViewRowState.CurrentRows);
            DataTable dt = dv.ToTable();

            DataTable toReturn = new DataTable();
            toReturn.Columns.Add("Enabled", typeof(bool));
            toReturn.Columns.Add("Name", typeof(string));
            toReturn.Columns.Add("Value", typeof(string));
            toReturn.Columns.Add("FieldID", typeof(long));
            toReturn.Columns.Add("SortIndex", typeof(int));
            toReturn.Columns.Add("DataType", typeof(int));

            // long.TryParse writes 0 when it fails, so a DBNull LookupParentID (text "") gives 0
            // rather than -1; customFieldID and extraFieldID are reset to -1 in the finally block
            // after each row.
            long parentFieldID = -1;
            long customFieldID = -1;
            long extraFieldID = -1;

            foreach (DataRow dr in dt.Rows)
            {
                long.TryParse(dr["LookupParentID"].ToString(), out parentFieldID);

                // Extra is parsed only when it is a non-empty string; otherwise extraFieldID keeps
                // the -1 from the previous reset.
                if (!string.IsNullOrEmpty(dr["Extra"] as string))
                {
                    long.TryParse(dr["Extra"].ToString(), out extraFieldID);
                }

                try
                {
                    customFieldID = (long)dr["FieldID"];

                    // When any of these hold, the row is skipped and logged at debug level; the
                    // continue inside try still runs the finally block.
                    if (customFieldID == this._fieldID || parentFieldID == this._fieldID || (bool)dr["IsReadOnly"] || (bool)dr["IsInfluencing"]
                        || ((int)dr["DataType"] == (int)SelraNia.Common.Types.FieldDataTypeEnum.DATE && extraFieldID > 0))
                    {
                        SelraNia.Common.Logging.Log.ClientLog.Debug("Influencing dialog's custom fields skipped field " + customFieldID);
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    // After a failed cast the error is logged and the row falls through to the Add
                    // below, since only the continue skips a row.
                    SelraNia.Common.Logging.Log.ClientLog.Error("Influencing dialog's custom fields have encountered an error with field " + customFieldID, ex);
                }
                finally
                {
                    customFieldID = extraFieldID = -1;
                }

                // Rows start disabled with an empty Value; InitValues fills them in from _result.
                toReturn.Rows.Add(new object[] {false, (string)dr["Name"], "", (long)dr["FieldID"],
                    (int)dr["SortIndex"], (int)dr["DataType"]});
            }

            this.gridCustomFields.DataSource = toReturn;
            // DataType stays in the table but is hidden; every grid handler reads it to choose the
            // editor and the storage form.
            this.gridCustomFields.Tables[0].Columns["DataType"].Visible = false;
            this.gridCustomFields.Tables[0].Columns["Name"].Width = 100;
        }

		/// <summary>
		/// Resets all controls, then loads every non-deleted _result row for this field and the
		/// selected lookup. Rows with CustomFieldID -1 are system fields matched by Name; the rest
		/// go to the grid row with that FieldID.
		/// </summary>
		private void InitValues()
		{
            if (this.gridCustomFields.DataSource == null)
            {
                return;
            }

			// Cleared both here and at the end, because loading values into the controls fires
			// their change events, and raiseDirty would otherwise leave the dialog marked dirty.
			this._isDirty = false;
			this.customFieldValues.Clear();

			zeroValues();		
			
			// Maps user account IDs to names from the dataset, so stored ID lists can be resolved
			// back into recipients.
			Dictionary<long, string> usersMapper = SelraNia.Client.Common.Utils.TypeHelper.GetNameIDMapperFromFieldDefaults(this._dataSource);

            foreach (CTemplateDataset.FieldsDefaultsRow fieldsDefaultsRow in (CTemplateDataset.FieldsDefaultsDataTable)this._result)
			{
                // Rows marked Deleted by an earlier saveValues are skipped, since reading their
                // columns throws DeletedRowInaccessibleException.
                if (fieldsDefaultsRow.RowState == DataRowState.Deleted)
			    {
			        continue;
			    }
                
                if (fieldsDefaultsRow.FieldID != this._fieldID || fieldsDefaultsRow.LookupID != this.SelectedLookupID)
                {
                    continue;
                }

                if (fieldsDefaultsRow.CustomFieldID == -1)
                {
                    this.initSystemFields(fieldsDefaultsRow, usersMapper);
                    continue;
                }

                this.initCustomFields(fieldsDefaultsRow, usersMapper);
			}

			this._isDirty = false;
		}

		/// <summary>
		/// Clears every system control and grid row before a lookup's values are loaded. A field
		/// with no stored row for that lookup therefore shows unticked and empty instead of keeping
		/// the previous lookup's value.
		/// </summary>
		private void zeroValues()
		{
			this.chkSubject.Checked = this.chkDescription.Checked = this.chk_startDate.Checked 
				= this.chkDuration.Checked = this.chkRecipients.Checked = false;
			this.txtSubject.Text = string.Empty;
            this.txtDescription.LoadDocument("<html></html>");

			this.DefDuration = 0;
			this.chkDuration.Checked = false;
			this.rcpTo.ResolvedNames = this.rcpCC.ResolvedNames = this.rcpCustom.ResolvedNames = new List<IResolvable>();
			this.dc_startDate.Text = string.Empty;
            foreach (DataRow dr in (this.gridCustomFields.DataSource as DataTable).Rows)
            {
                dr["Enabled"] = false;
                dr["Value"] = string.Empty;
            }
		}

        /// <summary>
        /// Sets one system control from a stored row, chosen by the row's Name; names not listed
        /// here are ignored.
        /// </summary>
        private void initSystemFields(CTemplateDataset.FieldsDefaultsRow fieldsDefaultsRow, Dictionary<long, string> usersMapper)
        {
            switch (fieldsDefaultsRow.Name)
            {
                case ("Subject"):
                    this.chkSubject.Checked = true;
                    this.txtSubject.Text = fieldsDefaultsRow.Value;
                    break;
                case ("Description"):
                    this.chkDescription.Checked = true;

                    // A stored description that does not start with the HTML 4.0 doctype is placed
                    // into a full HTML page through the "{0}" slot. One that already starts with
                    // it is loaded unchanged, because the format is then just "{0}".
                    string body = fieldsDefaultsRow.Value.StartsWith("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">") ? "{0}" : "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\"> <HTML><HEAD> <META content=\"text/html; charset=windows-1255\" http-equiv=Content-Type> <META name=GENERATOR content=\"MSHTML 11.00.9600.17041\"></HEAD> <BODY>{0}</BODY></HTML> ";
                    this.txtDescription.LoadDocument(string.Format(body, fieldsDefaultsRow.Value));
                    break;
                case ("Duration"):
                    int duration;
                    
					// Unparsable text leaves duration at 0, which still ticks Duration because the
					// test is >= 0; a negative value unticks it but is still passed to
					// DefDuration.
					int.TryParse(fieldsDefaultsRow.Value, out duration);
                    this.chkDuration.Checked = (duration >= 0);
                    this.DefDuration = duration;
					break;
                case ("StartDate"):
                    DateTime startDate;
                    // An unparsable start date leaves both the checkbox and the calendar
                    // untouched.
                    if (!DateTime.TryParse(fieldsDefaultsRow.Value, out startDate))
                    {
                        break;
                    }

                    this.chk_startDate.Checked = true;
                    this.dc_startDate.Value = startDate;
                    break;
                case ("TO"):
                case ("CC"):
                    // TO and CC share one checkbox, so a row for either one turns it on.
                    this.chkRecipients.Checked = true;
                    RecipientsBoxV2 rb = fieldsDefaultsRow.Name == "TO" ? this.rcpTo : this.rcpCC;
                    List<IResolvable> resolvedNames = new List<IResolvable>();
                    // Value is a comma-separated list of user account IDs, e.g. "12,40". Each ID
                    // is looked up in usersMapper and the name is resolved. IDs with no name, and
                    // names the resolver returns null for, are dropped, and a failure on one ID is
                    // logged before moving to the next.
                    string[] userIDs = fieldsDefaultsRow.Value.Split(',');
                    foreach (string userData in userIDs)
                    {
                        long userID = -1;
                        try
                        {
                            long.TryParse(userData, out userID);
                            string userName = usersMapper.ContainsKey(userID) ? usersMapper[userID] : null;
                            if (!String.IsNullOrEmpty(userName))
                            {
                                IResolvable resolvedU = this.Resolver.ResolveUserName(userName.Trim(), false);
                                if (resolvedU != null)
                                {
                                    resolvedNames.Add(resolvedU);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            SelraNia.Common.Logging.Log.ClientLog.Error("Influencing field - Failed in binding recipient with ID " + userID, ex);
                            continue;
                        }
                    }
                    // Replaces the box's list instead of adding to it, so the stored row fully
                    // determines what rcpTo or rcpCC shows.
                    rb.ResolvedNames = resolvedNames;
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// initialize the custom fields values
        /// </summary>
        /// <param name="fieldsDefaultsRow"></param>
        /// <param name="usersMapper"></param>
        private void initCustomFields(CTemplateDataset.FieldsDefaultsRow fieldsDefaultsRow, Dictionary<long, string> usersMapper)
        {
            // Finds the grid row for this custom field; none is found for fields that
            // BuildCustomFieldsGrid left out.
            DataRow[] gridRows = ((DataTable)this.gridCustomFields.DataSource).Select(string.Format("FieldID = {0}", fieldsDefaultsRow.CustomFieldID));
            if (gridRows.Length == 0) // influencing fields has removed/disabled this field already
            {
                return;
            }

            // Ticked here first; the LOOKUP and MULTILOOKUP branches untick it again when no
            // stored ID matches an enabled lookup value.
            gridRows[0]["Enabled"] = true;

            switch ((SelraNia.Common.Types.FieldDataTypeEnum)gridRows[0]["DataType"])
            {
                case SelraNia.Common.Types.FieldDataTypeEnum.TEXT:
                case SelraNia.Common.Types.FieldDataTypeEnum.FLOAT:
                    gridRows[0]["Value"] = fieldsDefaultsRow.Value;
                    this.customFieldValues[fieldsDefaultsRow.CustomFieldID] = fieldsDefaultsRow.Value;
                    break;
                case (SelraNia.Common.Types.FieldDataTypeEnum.BOOL):
                    // A stored "1" or "true" (trimmed, any case) shows as the localized True text,
                    // and anything else as False. The localized text is what goes into
                    // customFieldValues, and saveValues maps it back to "1" or "0".
                    string valueInText = fieldsDefaultsRow.Value.Trim() == "1" || fieldsDefaultsRow.Value.Trim().ToLower() == "true" ?
                                                        SelraNia.Client.UI.Properties.Resources.True : SelraNia.Client.UI.Properties.Resources.False;
                    gridRows[0]["Value"] = valueInText;
                    this.customFieldValues[fieldsDefaultsRow.CustomFieldID] = valueInText;

                    break;
                case SelraNia.Common.Types.FieldDataTypeEnum.DATE:
                    DateTime dateVal;
                    // A value that fails to parse leaves DateTime.MinValue, which is then both
                    // displayed and kept.
                    DateTime.TryParse(fieldsDefaultsRow.Value, out dateVal);
                    // The display uses the short date pattern of the culture returned by the
                    // delegate agent API, while customFieldValues keeps the DateTime itself.
                    string dataFormat = "{0:" + ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture.DateTimeFormat.ShortDatePattern + "}";
                    gridRows[0]["Value"] = string.Format(dataFormat, dateVal);
                    this.customFieldValues[fieldsDefaultsRow.CustomFieldID] = dateVal;
                    break;
                case SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP:
                    // Narrows LookupValues to this field's enabled entries in sort order, then
                    // searches them for the stored LookupID.
                    string installQ = this._dataSource.LookupValues.FieldIDColumn.ColumnName + " = " + fieldsDefaultsRow.CustomFieldID.ToString()
                        + " AND " + this._dataSource.LookupValues.EnabledColumn.ColumnName + " = true";
                    string sortQ = this._dataSource.LookupValues.SortOrderColumn.ColumnName;
                    DataView mydv = new DataView(this._dataSource.LookupValues, installQ, sortQ, DataViewRowState.CurrentRows);
                    DataTable dt = mydv.ToTable();
                    installQ = this._dataSource.LookupValues.LookupIDColumn.ColumnName + " = " + fieldsDefaultsRow.Value;
                    DataRow[] foundItem = dt.Select(installQ);

                    if (foundItem.Length > 0)
                    {
                        gridRows[0]["Value"] = foundItem[0]["Value"].ToString();
                        // Kept as "text, id", e.g. "High, 5". CellEdited and the LOOKUP branch of
                        // saveValues split it at the last comma.
                        customFieldValues[fieldsDefaultsRow.CustomFieldID] = foundItem[0]["Value"] + ", " + foundItem[0]["LookupID"];
                    }
                    else
                    {
                        gridRows[0]["Enabled"] = false;
                    }
                    break;
                case SelraNia.Common.Types.FieldDataTypeEnum.MULTILOOKUP:
                    string installQQ = this._dataSource.LookupValues.FieldIDColumn.ColumnName + " = " + fieldsDefaultsRow.CustomFieldID.ToString()
                        + " AND " + this._dataSource.LookupValues.EnabledColumn.ColumnName + " = true";
                    string sortQQ = this._dataSource.LookupValues.SortOrderColumn.ColumnName;
                    DataView mydvv = new DataView(this._dataSource.LookupValues, installQQ, sortQQ, DataViewRowState.CurrentRows);
                    DataTable dtt = mydvv.ToTable();
                    // Value is a comma-separated list of lookup IDs. Each ID found among the
                    // enabled values appends its text to the cell with ", " between entries, so
                    // IDs "3,8" with texts A and B show "A, B". IDs with no match are skipped.
                    string[] multiValues = fieldsDefaultsRow.Value.Split(',');
                    bool foundAny = false;

                    foreach (string lv in multiValues)
                    {
                        string installQQQ = this._dataSource.LookupValues.LookupIDColumn.ColumnName + " = " + lv;
                        DataRow[] foundItemQQ = dtt.Select(installQQQ);
                        if (foundItemQQ.Length > 0)
                        {
                            gridRows[0]["Value"] = gridRows[0]["Value"] + (!string.IsNullOrEmpty(gridRows[0]["Value"].ToString().Trim()) ? ", " : "") + foundItemQQ[0]["Value"].ToString();
                            foundAny = true;
                        }
                    }
                    if (foundAny)
                    {
                        // The whole stored list goes into brackets, e.g. "[3,8]", including any
                        // IDs that had no enabled match.
                        customFieldValues[fieldsDefaultsRow.CustomFieldID] = "[" + fieldsDefaultsRow.Value + "]";
                    }
                    else
                    {
                        gridRows[0]["Enabled"] = false;
                    }
                    break;
                case (SelraNia.Common.Types.FieldDataTypeEnum.USER):
                    // Resolves each stored account ID through usersMapper and the resolver in the
                    // same way as the TO/CC branch.
                    List<IResolvable> resolvedUsers = new List<IResolvable>();
                    string[] userIDs = fieldsDefaultsRow.Value.Split(',');
                    foreach (string userData in userIDs)
                    {
                        long userID = -1;
                        long.TryParse(userData, out userID);
                        string userName = usersMapper.ContainsKey(userID) ? usersMapper[userID] : null;
                        if (!String.IsNullOrEmpty(userName))
                        {
                            IResolvable resolvedU = this.Resolver.ResolveUserName(userName.Trim(), false);
                            if (resolvedU != null)
                            {
                                resolvedUsers.Add(resolvedU);
                            }
                        }
                    }

                    // rcpCustom is not placed in any container. The list goes through it so that
                    // its Text can serve as the cell's display, and the list read back is what
                    // gets stored for this field.
                    this.rcpCustom.ResolvedNames = resolvedUsers;
                    this.customFieldValues[fieldsDefaultsRow.CustomFieldID] = this.rcpCustom.ResolvedNames;
                    gridRows[0]["Value"] = this.rcpCustom.Text;
                    break;
                default:
                    break;
            }
        }

		/// <summary>
		/// Ends edit operation on an added recipients box and resolves unresolved names
		/// </summary>
		protected void  ResolveAll()
		{
			// Every box resolves its names before ending its edit; saveValues calls this before it
			// reads any ResolvedNames.
			this.rcpTo.ResolveAll();
            this.rcpCC.ResolveAll();
            this.rcpCustom.ResolveAll();

			this.rcpTo.EndCurrentEdit();
            this.rcpCC.EndCurrentEdit();
            this.rcpCustom.EndCurrentEdit();
		}

		/// <summary>
		/// Writes the dialog's state for the selected lookup into _result and returns false if
		/// anything failed. Rows for this template, field and lookup are deleted first. Each system
		/// field and each grid field is then written through handleFieldRow, where a null value
		/// adds nothing. The ID|name pairs of all saved users are then merged into
		/// IdNameFieldsDefaults.
		/// </summary>
		private bool saveValues()
		{
			bool toReturn = true;
			try
			{
				this.ResolveAll();

				// Matches every row for this lookup, system and custom alike, so the calls below
				// rebuild the whole set.
				DataRow[] rows = this._result.Select(string.Format("TemplateID = {0} AND FieldID = {1} AND LookupID = {2}",
                        (long)_dataSource.Template.Rows[0]["TemplateID"], 
                        this._fieldID, this.SelectedLookupID));

                foreach(DataRow r in rows)
                {
                    // Delete marks a row that came from the copy as Deleted, which keeps it in
                    // _result but hides it from later Select calls; a row added earlier in this
                    // session is removed outright.
                    r.Delete();
                }

			    this.handleFieldRow("Subject", this.chkSubject.Checked ? this.txtSubject.Text : null, -1);
                this.handleFieldRow("Description", this.chkDescription.Checked ? this.txtDescription.GetDocumentSource() : null, -1);
                this.handleFieldRow("Duration", this.chkDuration.Checked ? this.DefDuration.ToString() : null, -1);
                // The date is stored as text in the fixed pattern yyyy-MM-dd hh:mm:ss, which the
                // StartDate branch of initSystemFields parses back.
                this.handleFieldRow("StartDate", this.chk_startDate.Checked ? (this.dc_startDate.Value).ToString("yyyy-MM-dd hh:mm:ss") : null, -1);

                // usersIDs is reused for TO, CC and each USER field and cleared between uses.
                // userNames collects "accountID|name;" entries for all of them, e.g.
                // "12|name;40|name;".
                List<string> usersIDs = new List<string>();
                string userNames = string.Empty;

                // Each resolved recipient is turned into an account ID by SMTP address through the
                // delegate agent API, so TO and CC are saved as comma-separated IDs, the form
                // initSystemFields reads.
                foreach (IResolvable toUser in this.rcpTo.ResolvedNames)
                {
                    long userAccountID = ClientProxy.Instance.DelegateAgentAPI.GetUserAccountID(toUser.SMTPAddress);
                    usersIDs.Add(userAccountID.ToString());
                    userNames += userAccountID.ToString() + "|" + toUser.Name + ";";
                }
                // Written only when chkRecipients is ticked; otherwise null means no TO row is
                // added, although the names still go into userNames.
                this.handleFieldRow("TO", this.chkRecipients.Checked ? string.Join(",", usersIDs.ToArray()) : null, -1);
                usersIDs.Clear();

                foreach (IResolvable ccUser in this.rcpCC.ResolvedNames)
                {
                    long userAccountID = ClientProxy.Instance.DelegateAgentAPI.GetUserAccountID(ccUser.SMTPAddress);
                    usersIDs.Add(userAccountID.ToString());
                    userNames += userAccountID.ToString() + "|" + ccUser.Name + ";";
                }
                this.handleFieldRow("CC", this.chkRecipients.Checked ? string.Join(",", usersIDs.ToArray()) : null, -1);

                long fieldID = -1;
                // custom fields assignment
                object retVal = string.Empty;
                bool enabled;
                foreach (DataRow dr in ((DataTable)this.gridCustomFields.DataSource).Rows)
                {
                    try
                    {
                        fieldID = (long)dr["FieldID"];
                        enabled = (bool)dr["Enabled"];
                        // A field is saved only when its grid row is enabled and it has a pending
                        // value; in every other case null is passed, which writes nothing for it.
                        if (enabled && this.customFieldValues.ContainsKey(fieldID))
                        {
                            SelraNia.Common.Logging.Log.ClientLog.Debug("Saving influencing field values for field " + fieldID);
                            switch ((SelraNia.Common.Types.FieldDataTypeEnum)dr["DataType"])
                            {
                                case (SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP):
                                    // Takes the ID after the last ", " in "text, id". For "Red, 17",
                                    // start is 5 and the result is "17".
                                    int start = this.customFieldValues[fieldID].ToString().LastIndexOf(",") + 2;
                                    retVal = this.customFieldValues[fieldID].ToString().Substring(start, this.customFieldValues[fieldID].ToString().Length - start).Trim();
                                    break;
                                case (SelraNia.Common.Types.FieldDataTypeEnum.MULTILOOKUP):
                                    // Strips the brackets, so "[3,8]" is saved as "3,8".
                                    retVal = this.customFieldValues[fieldID].ToString().TrimStart('[').TrimEnd(']').Trim();
                                    break;
                                case (SelraNia.Common.Types.FieldDataTypeEnum.USER):
                                    usersIDs.Clear();
                                    // USER entries hold a List<IResolvable>, placed there by
                                    // initCustomFields or EditingCell; each user becomes an
                                    // account ID as for TO/CC.
                                    foreach (IResolvable ruser in (List<IResolvable>)this.customFieldValues[fieldID])
                                    {
                                        long userAccountID = ClientProxy.Instance.DelegateAgentAPI.GetUserAccountID(ruser.SMTPAddress);
                                        usersIDs.Add(userAccountID.ToString());
                                        userNames += userAccountID.ToString() + "|" + ruser.Name + ";";
                                    }
                                    retVal = string.Join(",", usersIDs.ToArray());
                                    break;
                                case (SelraNia.Common.Types.FieldDataTypeEnum.DATE):
                                    DateTime dateDefault;
                                    // The DateTime goes through its string form; if parsing fails,
                                    // DateTime.MinValue is saved in the fixed pattern.
                                    DateTime.TryParse(this.customFieldValues[(long)dr["FieldID"]].ToString(), out dateDefault);
                                    retVal = dateDefault.ToString("yyyy-MM-dd hh:mm:ss");
                                    break;
                                case (SelraNia.Common.Types.FieldDataTypeEnum.BOOL):
                                    string val = this.customFieldValues[(long)dr["FieldID"]].ToString();
                                    // Accepts both forms customFieldValues can hold. "1"/"0" from
                                    // CellEdited passes through unchanged. Localized text from
                                    // initCustomFields becomes "1" when it equals the True text
                                    // and "0" otherwise.
                                    if (val != "1" && val != "0")
                                    {
                                        retVal = val == SelraNia.Client.UI.Properties.Resources.True ? "1" : "0";
                                    }
                                    else
                                    {
                                        retVal = val; 
                                    }
                                    break;
                                default:
                                    // TEXT, FLOAT and any other type are saved as their string
                                    // form.
                                    retVal = this.customFieldValues[(long)dr["FieldID"]].ToString();
                                    break;
                            }

                            // Custom-field rows are keyed by CustomFieldID, so the name is left
                            // empty.
                            this.handleFieldRow(string.Empty, retVal.ToString(), (long)dr["FieldID"]);

                        }
                        else
                        {
                            SelraNia.Common.Logging.Log.ClientLog.Debug("skipping Save influencing field values for field: "+fieldID+" - Enabled: "+ enabled);
                            this.handleFieldRow(string.Empty, null, (long)dr["FieldID"]);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing field is logged and marks the save as failed, but the loop
                        // goes on, so the remaining fields are still written.
                        SelraNia.Common.Logging.Log.ClientLog.Debug("Failed saving influencing field: " + fieldID, ex);
                        toReturn = false;
                        continue;
                    }
                }

                // Runs even when a field failed; only an exception reaching the outer catch skips
                // it.
                AddIdNamesToDataSource(userNames);
			}
			catch (Exception ex)
			{
				// Any other exception shows a generic error box and returns false, which keeps the
				// dialog open in both CloseDialog and FormClosing.
				SelraNia.Common.Logging.Log.ClientLog.Debug("Failed saving influencing field values", ex);
				Client.UI.MessageBoxExLib.LocalizedMessageBox.Show(null, Messages.Errors.UnhandledException, Captions.SelraNia, Client.UI.MessageBoxExLib.MessageBoxExButtons.OK, MessageBoxIcon.Error);
				toReturn = false;
			}
			return toReturn;
		}

        /// <summary>
        /// Merges semicolon-separated ID|name entries into IdNameFieldsDefaults, leaving out exact
        /// duplicates. For example, stored "12|a" plus new "12|a;40|b;" gives "12|a;40|b". If
        /// nothing is stored yet, userNames is copied as is, trailing semicolon included.
        /// </summary>
        private void AddIdNamesToDataSource(string userNames)
        {
            if (string.IsNullOrEmpty(this._dataSource.IdNameFieldsDefaults))
            {
                this._dataSource.IdNameFieldsDefaults = userNames;
                return;
            }
            
            // An empty userNames leaves a non-empty stored string unchanged.
            if (!string.IsNullOrEmpty(userNames))
            {
                List<string> nameIDArr = this._dataSource.IdNameFieldsDefaults.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (string userNameID in userNames.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList())
                {
                    if (!nameIDArr.Contains(userNameID))
                    {
                        nameIDArr.Add(userNameID);
                    }
                }

                this._dataSource.IdNameFieldsDefaults = string.Join(";", nameIDArr.ToArray());
            }
        }

		/// <summary>
		/// Returns the Value of the first property of the field whose Key matches
		/// case-insensitively, or null when none does; the loop stops as soon as val is set.
		/// </summary>
		private static string GetPropertiesValue(CTemplateDataset.FieldsRow fieldRow, string key)
		{
			string val = null;
            CTemplateDataset.FieldPropertiesRow[] properties = fieldRow.GetFieldPropertiesRows();
			for(int i=0; val == null && i < properties.GetLength(0); i++)
			{
				if(properties[i].Key.ToLower() == key.ToLower())
				{
					val = properties[i].Value;
				}
			}
			return val;
		}

		#region GUI event handlers
		private void btnTaskTo_Click(object sender, System.EventArgs e)
		{
			// Opens rcpTo's GAL with the To caption; the names chosen raise NamesChanged, which
			// raiseDirty turns into a ticked recipients box.
			rcpTo.OpenGAL(SelraNia.Client.UI.Properties.Resources.GALButtonText_To);
		}

		private void btnTaskCC_Click(object sender, System.EventArgs e)
		{
			rcpCC.OpenGAL(SelraNia.Client.UI.Properties.Resources.GALButtonText_CC);
		}

		/// <summary>
		/// Saves only when DialogResult is OK and stays open if the save fails. _isDirty is cleared
		/// before Close so FormClosing does not prompt about changes just saved; a cancel with
		/// unsaved edits still reaches that prompt.
		/// </summary>
		protected override void CloseDialog(object sender, EventArgs e)
		{
			bool shouldClose = true;
			if(DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				shouldClose = this.saveValues();
			}

			if (shouldClose)
			{
				this._isDirty = false;
				this.Close();
			}
		}

		#endregion 

		#region Custom fields grid handlers

		/// <summary>
		/// Runs when a cell enters edit and picks the editor for the Value column from the row's
		/// DataType. Any edit, including one in the Enabled column, marks the dialog dirty.
		/// </summary>
		private void gridCustomFields_EditingCell(object sender, Janus.Windows.GridEX.EditingCellEventArgs e)
		{
			ABJanusGrid grid = (ABJanusGrid)sender;
			SelraNia.Common.Types.FieldDataTypeEnum dataType = (SelraNia.Common.Types.FieldDataTypeEnum)grid.SelectedDataSourceRow["DataType"];
            long fieldID = (long)grid.SelectedDataSourceRow["FieldID"];
			this._isDirty = true;

			switch (dataType)
			{
                case SelraNia.Common.Types.FieldDataTypeEnum.TEXT:
					gridCustomFields.RootTable.Columns["Value"].EditType = EditType.TextBox;
					break;
                case SelraNia.Common.Types.FieldDataTypeEnum.FLOAT:
					// FLOAT and MULTILOOKUP use the custom editors that InitCustomEdit creates.
					gridCustomFields.RootTable.Columns["Value"].EditType = EditType.Custom;
					break;
                case SelraNia.Common.Types.FieldDataTypeEnum.BOOL:
					gridCustomFields.RootTable.Columns["Value"].EditType = EditType.DropDownList;

					gridCustomFields.RootTable.Columns["Value"].CheckBoxFalseValue = SelraNia.Client.UI.Properties.Resources.False;
					gridCustomFields.RootTable.Columns["Value"].CheckBoxTrueValue = SelraNia.Client.UI.Properties.Resources.True;

					// BOOL offers exactly the two localized texts, the same ones initCustomFields
					// displays.
					e.Column.EditValueList = new GridEXValueListItemCollection();

					e.Column.EditValueList.Add(SelraNia.Client.UI.Properties.Resources.True, SelraNia.Client.UI.Properties.Resources.True);
					e.Column.EditValueList.Add(SelraNia.Client.UI.Properties.Resources.False, SelraNia.Client.UI.Properties.Resources.False);


					break;
                case (SelraNia.Common.Types.FieldDataTypeEnum.DATE):
					gridCustomFields.RootTable.Columns["Value"].EditType = EditType.CalendarCombo;
					break;
                case (SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP):
					gridCustomFields.RootTable.Columns["Value"].EditType = EditType.DropDownList;
					// Each list item carries the whole lookup DataRow as its value, which
					// DropDownHide later reads back by column position.
					e.Column.EditValueList = new GridEXValueListItemCollection();

                    string installQ = this._dataSource.LookupValues.FieldIDColumn.ColumnName + " = " + fieldID.ToString()
                        + " AND " + this._dataSource.LookupValues.EnabledColumn.ColumnName + " = true";
                    string sortQ = this._dataSource.LookupValues.SortOrderColumn.ColumnName;
                    DataView mydv = new DataView(this._dataSource.LookupValues, installQ, sortQ, DataViewRowState.CurrentRows);
                    DataTable dt = mydv.ToTable();

					foreach (DataRow dr in dt.Rows)
					{
						e.Column.EditValueList.Add(dr, (string)dr["Value"]);
					}
					break;
                case (SelraNia.Common.Types.FieldDataTypeEnum.MULTILOOKUP):
					gridCustomFields.RootTable.Columns["Value"].EditType = EditType.Custom;
					break;
                case (SelraNia.Common.Types.FieldDataTypeEnum.USER):
					gridCustomFields.RootTable.Columns["Value"].EditType = EditType.Custom;

					// USER fields have no inline editor. The GAL opens right here, and its result
					// is written to customFieldValues and the grid before the edit ends.
					if (!customFieldValues.ContainsKey(fieldID))
					{
						customFieldValues.Add(fieldID, new List<IResolvable>());
					}

					this.rcpCustom.ResolvedNames = (List<IResolvable>)customFieldValues[fieldID];
					// The AB_User.IsMultiSelect property must exist and hold an integer: non-zero
					// such as "1" gives multiple users and "0" a single user, while a missing
					// value makes int.Parse throw.
					bool isMulti = Convert.ToBoolean(int.Parse(GetPropertiesValue(this._dataSource.GetFieldByID(fieldID), "AB_User.IsMultiSelect")));
					rcpCustom.SelectionMode = isMulti ? SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers : SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.SingleUser;
                    rcpCustom.OpenGAL(SelraNia.Client.UI.Properties.Resources.GALButtonText_To);

					// Enabled follows whether any name was picked, so clearing every name disables
					// the field.
					customFieldValues[fieldID] = rcpCustom.ResolvedNames;
					grid.SetValue("Enabled", !String.IsNullOrEmpty(rcpCustom.Text));
					grid.SetValue("Value", rcpCustom.Text);

					break;

				default:
					break;
			}
		}

		/// <summary>
		/// After a Value cell is edited, stores the new value in customFieldValues in the form
		/// saveValues expects for its type. It then enables the row only when the cell text is
		/// non-empty.
		/// </summary>
		private void gridCustomFields_CellEdited(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			if (e.Column.DataMember != "Value")
			{
				return;
			}
			ABJanusGrid grid = (ABJanusGrid)sender;

            SelraNia.Common.Types.FieldDataTypeEnum dataType = (SelraNia.Common.Types.FieldDataTypeEnum)grid.SelectedDataSourceRow["DataType"];
            long fieldID = (long)grid.SelectedDataSourceRow["FieldID"];
			this._isDirty = true;

			switch (dataType)
			{
                case SelraNia.Common.Types.FieldDataTypeEnum.TEXT:
					if (!customFieldValues.ContainsKey(fieldID))
					{
						customFieldValues[fieldID] = null;
					}
					customFieldValues[fieldID] = grid.GetValue(e.Column);
					break;
                case (SelraNia.Common.Types.FieldDataTypeEnum.DATE):
					if (!customFieldValues.ContainsKey(fieldID))
					{
						customFieldValues[fieldID] = null;
					}
					DateTime dateDefault;
					// The edited cell is parsed, shown in the culture's short date pattern, and
					// the DateTime itself is kept.
					DateTime.TryParse(grid.GetValue(e.Column).ToString(), out dateDefault);
					string dataFormat = "{0:" + ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture.DateTimeFormat.ShortDatePattern + "}";
					customFieldValues[fieldID] = string.Format(dataFormat, dateDefault);
					grid.SetValue("Value", string.Format(dataFormat, dateDefault));
					customFieldValues[fieldID] = dateDefault;
					break;
                case (SelraNia.Common.Types.FieldDataTypeEnum.BOOL):
					if (!customFieldValues.ContainsKey(fieldID))
					{
						customFieldValues[fieldID] = null;
					}
					// Stored as "1" or "0" by comparing the cell with the localized True text.
					customFieldValues[fieldID] = object.Equals(grid.GetValue(e.Column), SelraNia.Client.UI.Properties.Resources.True) ? "1" : "0";
					break;
                case (SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP):
					if (customFieldValues.ContainsKey(fieldID))
					{
						// Shows only the text part of the "text, id" value set by DropDownHide,
						// e.g. "High, 5" becomes "High".
						grid.SetValue("Value", customFieldValues[fieldID].ToString().Substring(0, customFieldValues[fieldID].ToString().LastIndexOf(",")));
					}
					break;
                case (SelraNia.Common.Types.FieldDataTypeEnum.USER):
					grid.SetValue("Value", rcpCustom.Text);
					break;

				case (SelraNia.Common.Types.FieldDataTypeEnum.MULTILOOKUP):
					// checkedComboBox is non-null only after an InitCustomEdit for a MULTILOOKUP
					// cell. EndCustomEdit has already stored the checked IDs, so only the display
					// text is copied here.
					if (checkedComboBox != null && checkedComboBox.Text != null)
					{
						grid.SetValue("Value", checkedComboBox.Text);
					}
					break;
                case (SelraNia.Common.Types.FieldDataTypeEnum.FLOAT):
					if (numericEditBox != null && numericEditBox.Text != null)
					{
						// The trimmed editor text becomes both the stored value and the shown
						// value.
						customFieldValues[fieldID] = numericEditBox.Text.Trim();
						grid.SetValue("Value", numericEditBox.Text.Trim());
					}
					break;
			}
			// Runs for every type: an empty Value unticks Enabled, so saveValues skips the field.
			grid.SetValue("Enabled", !string.IsNullOrEmpty(grid.GetValue("Value").ToString()));
		}

		/// <summary>
		/// Handles a choice from a DATE or LOOKUP drop-down. A null entry is placed in
		/// customFieldValues first, so a field whose drop-down closes with nothing chosen still has
		/// a key.
		/// </summary>
		private void gridCustomFields_DropDownHide(object sender, Janus.Windows.GridEX.DropDownHideEventArgs e)
		{
			ABJanusGrid grid = (ABJanusGrid)sender;
            SelraNia.Common.Types.FieldDataTypeEnum dataType = (SelraNia.Common.Types.FieldDataTypeEnum)grid.SelectedDataSourceRow["DataType"];
            long fieldID = (long)grid.SelectedDataSourceRow["FieldID"];
			this._isDirty = true;
			if (!customFieldValues.ContainsKey(fieldID))
			{
				customFieldValues[fieldID] = null;
			}

			if (e.ValueSelected)
			{
				switch (dataType)
				{
                    case (SelraNia.Common.Types.FieldDataTypeEnum.DATE):
						DateTime dateDefault;
						DateTime.TryParse(grid.GetValue(e.Column).ToString(), out dateDefault);
						customFieldValues[fieldID] = dateDefault;
						string dataFormat = "{0:" + ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture.DateTimeFormat.ShortDatePattern + "}";
						grid.SetValue("Value", string.Format(dataFormat, dateDefault));
						break;
                    case (SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP):
						// Reads the lookup DataRow that EditingCell set as the item value by
						// position, taking column 0 as the ID and column 4 as the text, and stores
						// them as "text, id".
						long id = (long)((DataRow)grid.GetValue(e.Column)).ItemArray[0];
						string val = (string)((DataRow)grid.GetValue(e.Column)).ItemArray[4];
						customFieldValues[fieldID] = val + ", " + id;
						grid.SetValue("Value", val);
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Creates a new editor each time a MULTILOOKUP or FLOAT cell starts a custom edit and
		/// hands it to the grid through e.EditControl. When the field already has a value in
		/// customFieldValues, the editor is preloaded from it.
		/// </summary>
		private void gridCustomFields_InitCustomEdit(object sender, Janus.Windows.GridEX.InitCustomEditEventArgs e)
		{
			ABJanusGrid grid = (ABJanusGrid)sender;
            SelraNia.Common.Types.FieldDataTypeEnum dataType = (SelraNia.Common.Types.FieldDataTypeEnum)grid.SelectedDataSourceRow["DataType"];
            long fieldID = (long)grid.SelectedDataSourceRow["FieldID"];

            if (dataType == (SelraNia.Common.Types.FieldDataTypeEnum.MULTILOOKUP))
			{
				System.ComponentModel.ComponentResourceManager resources =
					new System.ComponentModel.ComponentResourceManager(typeof(InfluencingFieldDialog));

				checkedComboBox = new Janus.Windows.GridEX.EditControls.CheckedComboBox();
				this.checkedComboBox_DesignTimeLayout = new GridEXLayout();
				resources.ApplyResources(this.checkedComboBox_DesignTimeLayout, "checkedComboBox_DesignTimeLayout");
				this.checkedComboBox.DesignTimeLayout = this.checkedComboBox_DesignTimeLayout;
				this.checkedComboBox.ComboStyle = Janus.Windows.GridEX.ComboStyle.DropDownList;
				this.checkedComboBox.DropDownButtonsVisible = false;
				this.checkedComboBox.DropDownDisplayMember = "Value";
				this.checkedComboBox.DropDownValueMember = "Key";
				this.checkedComboBox.Name = "checkedComboBox";
				this.checkedComboBox.SaveSettings = false;
				this.checkedComboBox.UseCompatibleTextRendering = false;
				this.checkedComboBox.ValueItemDataMember = "Value";
				this.checkedComboBox.ValuesDataMember = null;
				this.checkedComboBox.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
				this.checkedComboBox.DropDown += new EventHandler(checkedComboBox_DropDown);

				checkedComboBox.DropDownDisplayMember = "Value";
                // The drop-down lists this field's lookup values as key/value pairs: Key is the
                // checked value and Value is the shown text.
                checkedComboBox.DropDownDataSource = this._dataSource.GetLookupValuesListByFieldId(fieldID);
	
				e.EditControl = checkedComboBox;
				if (customFieldValues.ContainsKey(fieldID))
				{
					// Unwraps and splits the stored form, so "[3,8]" gives "3" and "8". Each piece
					// is checked as a string, and each one that parses as a long adds its lookup
					// text to the display, e.g. "A,B".
					var values = customFieldValues[fieldID].ToString().TrimStart('[').TrimEnd(']').Trim().Split(',');
                    long id;
                    var list = new List<object>();
					string text = string.Empty;

					foreach (string val in values)
					{
						list.Add(val);
                        if (long.TryParse(val, out id))
                        {
                            text += this._dataSource.GetLookupValuesListByFieldId(fieldID).Find(x => x.Key == id).Value + ",";
                        }
					}

					checkedComboBox.CheckedValues = list.ToArray();
					checkedComboBox.Text = text.TrimEnd(',');
				}
			}
			else if (dataType == (SelraNia.Common.Types.FieldDataTypeEnum.FLOAT))
			{
				this.numericEditBox = new SelraNia.Client.UI.CommonControls.ABJanusNumericEditBox();
				this.numericEditBox.AccessibleDescription = null;
				this.numericEditBox.AccessibleName = null;
				this.numericEditBox.BackgroundImage = null;
				this.numericEditBox.Image = null;
				this.numericEditBox.IsDecimalFormat = true;
				this.numericEditBox.Name = "numValueField";
				this.numericEditBox.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
				this.numericEditBox.Value = new decimal(new int[] { 0, 0, 0, 131072 });

				e.EditControl = numericEditBox;
				if (customFieldValues.ContainsKey(fieldID))
				{
                    double d;
                    // A stored value that fails to parse sets the editor to 0.
                    double.TryParse(customFieldValues[fieldID].ToString(), out d);
					numericEditBox.Value = d;
				}
			}
		}

		/// <summary>
		/// For MULTILOOKUP, rebuilds the stored value from the checked values as "[v1,v2]", e.g.
		/// checked 3 and 8 give "[3,8]". When CheckedValues is null the stored value becomes an
		/// empty string. FLOAT values are taken up later in CellEdited.
		/// </summary>
		private void gridCustomFields_EndCustomEdit(object sender, Janus.Windows.GridEX.EndCustomEditEventArgs e)
		{
			ABJanusGrid grid = (ABJanusGrid)sender;
            SelraNia.Common.Types.FieldDataTypeEnum dataType = (SelraNia.Common.Types.FieldDataTypeEnum)grid.SelectedDataSourceRow["DataType"];
            long fieldID = (long)grid.SelectedDataSourceRow["FieldID"];
			this._isDirty = true;

			if (dataType == (SelraNia.Common.Types.FieldDataTypeEnum.MULTILOOKUP))
			{
				string retVal = string.Empty;
				bool isFirst = true;
				if (checkedComboBox.CheckedValues != null)
				{
					foreach (object i in checkedComboBox.CheckedValues)
					{
						if (!isFirst)
						{
							retVal += ",";
						}
						else
						{
							retVal = "[";
							isFirst = false;
						}

				
						retVal = string.Format("{0}{1}", retVal, i.ToString());
					}

					retVal += "]";
				}

				customFieldValues[fieldID] = retVal;
			}
		}

		#endregion

		/// <summary>
		/// When anything changed, asks Yes/No/Cancel. Cancel keeps the form open, Yes saves and
		/// keeps it open only if the save fails, and No sets DialogResult to Cancel and lets it
		/// close.
		/// </summary>
		private void gridCustomFields_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(this._isDirty )
			{
				string msg = Messages.Confirmations.SaveChanges;
				string title = Captions.SelraNia;
				Client.UI.MessageBoxExLib.DialogResultEx result = Client.UI.MessageBoxExLib.LocalizedMessageBox.Show(null, msg, title, Client.UI.MessageBoxExLib.MessageBoxExButtons.YesNoCancel, MessageBoxIcon.Warning);
				if(result == Client.UI.MessageBoxExLib.DialogResultEx.Cancel)
				{
					e.Cancel = true;
				}
				else if(result == Client.UI.MessageBoxExLib.DialogResultEx.Yes)
				{
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
					if(! this.saveValues())
					{
						e.Cancel = true;
					}
				}
				else
				{
					this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				}
			}
		}
		private void checkedComboBox_DropDown(object sender, EventArgs e)
		{
			// Sizes the drop-down's columns to their content each time the list opens.
			checkedComboBox.DropDownList.AutoSizeColumns();
		}

        /// <summary>
        /// Saves pending edits for the old lookup before switching. SelectedLookupID still holds
        /// the old ID during saveValues, so the rows go to that lookup. If the save fails, the old
        /// ID and controls stay although the combo already shows the new item; otherwise InitValues
        /// loads the new lookup and clears _isDirty.
        /// </summary>
        private void cbLookupValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool shouldSave = true;
            if (this._isDirty)
            {
                shouldSave = this.saveValues();
            }

            if (shouldSave)
            {
                this.SelectedLookupID = this._lookupValues[this.cbLookupValue.SelectedIndex].Key;
                this.InitValues();
            }
        }

        /// <summary>
        /// Adds, updates or removes one row in _result for the selected lookup. System rows are
        /// matched by CustomFieldID -1 plus Name, and custom rows by CustomFieldID alone. A null
        /// value removes a match or does nothing; a non-null value updates the match or adds a new
        /// row.
        /// </summary>
        private void handleFieldRow(string name, string value, long customFieldID)
        {
            CTemplateDataset.FieldsDefaultsRow[] row = this._result.Select(
                string.Format("LookupID = {0} And CustomFieldID = {1} {2}",
                this.SelectedLookupID, customFieldID, customFieldID == -1 ? string.Format("And Name = '{0}'", name) : "")) as CTemplateDataset.FieldsDefaultsRow[];

            CTemplateDataset.FieldsDefaultsRow resultRow;

            // A null or empty result counts as no match.
            if (row != null && row.Length > 0)
            {
                resultRow = row[0];
                if (value == null)
                {
                    // Rows.Remove drops the row entirely instead of marking it Deleted.
                    this._result.Rows.Remove(resultRow);
                    return;
                }

                // Assigned only when the text differs, so an unchanged row is left untouched.
                if (resultRow["Value"].ToString() != value)
                {
                    resultRow["Value"] = value;
                }
            }
            else
            {
                if (value == null)
                {
                    return;
                }

                resultRow = ((CTemplateDataset.FieldsDefaultsDataTable)this._result).NewFieldsDefaultsRow();
                // New rows get an ID one below the current minimum, so a minimum of 5 gives 4, -3
                // gives -4, and an empty table gives -2. New IDs therefore never collide with
                // existing ones.
                var min = this._result.Compute("min(ID)", string.Empty);
                resultRow["ID"] = Convert.ToInt32(min is DBNull ? -1 : min) - 1;
                resultRow["TemplateID"] = (long)this._dataSource.Template.Rows[0]["TemplateID"];
                resultRow["FieldID"] = this._fieldID;
                resultRow["LookupID"] = this.SelectedLookupID;
                resultRow["CustomFieldID"] = customFieldID;
                resultRow["Name"] = name;
                resultRow["Value"] = value;
                ((CTemplateDataset.FieldsDefaultsDataTable)this._result).AddFieldsDefaultsRow(resultRow);
            }
        }

        /// <summary>
        /// Shared handler for the system-field controls: it ticks or unticks the matching checkbox
        /// according to whether the control now has content, then marks the dialog dirty. Checkbox
        /// clicks match no case and only set _isDirty.
        /// </summary>
        private void raiseDirty(object sender, EventArgs e)
        {
            Control c = sender as Control;

            if (c != null)
            {
                switch (c.Name)
                {
                    case "txtSubject":
                        this.chkSubject.Checked = !string.IsNullOrEmpty(c.Text);
                        break;
                    case "txtDescription":
                        this.chkDescription.Checked = !string.IsNullOrEmpty(((c as HtmlEditor.HtmlEditor).GetDocumentSource()));
                        break;
                    case "rcpCC":
                        // One checkbox covers both recipient boxes, so it stays ticked while
                        // either TO or CC has text.
                        this.chkRecipients.Checked = !string.IsNullOrEmpty(c.Text) || !string.IsNullOrEmpty(this.rcpTo.Text);
                        break;
                    case "rcpTo":
                        this.chkRecipients.Checked = !string.IsNullOrEmpty(c.Text) || !string.IsNullOrEmpty(this.rcpCC.Text);
                        break;
                    case "intDuration":
                        this.chkDuration.Checked = !string.IsNullOrEmpty(c.Text);
                        break;
                    case "dc_startDate":
                        this.chk_startDate.Checked = !string.IsNullOrEmpty(this.dc_startDate.Text);
                        break;
                    default:
                        break;
                }
            }

            this._isDirty = true;
        }

		#endregion
	}
}
