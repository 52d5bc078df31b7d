/*
 * Wraps a recipients text box and a check-names button into one control, passing appearance,
 * delimiter, resolver and selection-mode settings straight through to the inner box. Bind loads
 * resolved entries from one of two sources: the dataset's Rights rows for a given right, or a
 * custom field row holding comma-separated IDs. EndCurrentEdit writes the current entries back to
 * whichever source was bound last. Each NamesChanged from the inner box runs EndCurrentEdit before
 * this control raises its own NamesChanged, so the bound data keeps up with every edit. Resolver
 * must be set before Bind, because the ResolvedNames setter drops assignments while Resolver is
 * null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Properties;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.CommonControls
{
    public class RecipientsBoxV2 : BaseUserControl
    {
        /// <summary>
        /// Selects which entry property getResolvedPropertyCSV reads; IDs falls to the SMTP address
        /// branch.
        /// </summary>
        private enum ResolvedDataType { Names, IDs, Titles };

        private System.Windows.Forms.Button btnCheckNames;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Bind sets either this or dataSource and nulls the other, and EndCurrentEdit picks its
        /// write target by which one is non-null.
        /// </summary>
        private CDocDataSet.CustomFieldsRow customFieldRow;
        private CDocDataSet dataSource;
        /// <summary>
        /// Right whose Rights rows the dataset Bind loads, reused by EndCurrentEdit when writing
        /// users back.
        /// </summary>
        private DocRightsEnum docRightsEnum;
        private RecipientsTextBoxV2 recipientsTextBoxV2;
        private GradientTableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Backing delegate for NamesChanged, raised from OnNamesChanged with this control as
        /// sender.
        /// </summary>
        private EventHandler m_namesChanged;

        private string buttonText = string.Empty;

        public event EventHandler NamesChanged
        {
            add { m_namesChanged += value; }
            remove { m_namesChanged -= value; }
        }
        
        /// <summary>
        /// Subscriptions are handed to the inner box rather than stored here, so the inner box
        /// raises this event.
        /// </summary>
        public event EventHandler ResolvingStarted
        {
            add { recipientsTextBoxV2.ResolvingStarted += value; }
            remove { recipientsTextBoxV2.ResolvingStarted -= value; }
        }

        public event EventHandler ResolvingCompleted
        {
            add { recipientsTextBoxV2.ResolvingCompleted += value; }
            remove { recipientsTextBoxV2.ResolvingCompleted -= value; }
        }

        [Category("Appearance")]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool GradientBorder
        {
            get { return this.recipientsTextBoxV2.GradientBorder; }
            set { this.recipientsTextBoxV2.GradientBorder = value; }
        }

        [Browsable(false)]
        public override string Text
        {
            get { return recipientsTextBoxV2.Text; }
            set { recipientsTextBoxV2.Text = value; }
        }

        [Category("Appearance")]
        [Browsable(true)]
        public Color BorderColor1
        {
            get { return recipientsTextBoxV2.BorderColor1; }
            set
            {
                recipientsTextBoxV2.BorderColor1 = value;
                // Repaints this control so the new border color shows.
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        public Color BorderColor2
        {
            get { return recipientsTextBoxV2.BorderColor2; }
            set
            {
                recipientsTextBoxV2.BorderColor2 = value;
                this.Invalidate();
            }
        }

        [Browsable(true)]
        public string Delimiter
        {
            get { return recipientsTextBoxV2.Delimiter; }
            set { recipientsTextBoxV2.Delimiter = value; }
        }

        [Browsable(false)]
        public IResolver Resolver
        {
            get { return recipientsTextBoxV2.Resolver; }
            set { recipientsTextBoxV2.Resolver = value; }
        }

        [Browsable(true)]
        [DefaultValue(true)]
        public bool ShowResolveButton
        {
            get { return btnCheckNames.Visible; }
            set { btnCheckNames.Visible = value; }
        }

        /// <summary>
        /// Returns SMTP addresses, since getResolvedPropertyCSV reads SMTPAddress for the IDs type,
        /// falling back to Name when it is empty.
        /// </summary>
        public string ResolvedNamesIDs
        {
            get { return this.getResolvedPropertyCSV(ResolvedDataType.IDs); }
        }

        public string ResolvedNamesText
        {
            get { return this.getResolvedPropertyCSV(ResolvedDataType.Names); }
        }

        public string ResolvedNamesTitles
        {
            get { return this.getResolvedPropertyCSV(ResolvedDataType.Titles); }
        }

        [Browsable(false)]
        public CDocDataSet CDocDataSetSource
        {
            get { return this.dataSource; }
            set { this.dataSource = value; }
        }

        [Browsable(true)]
        public RecipientsTextBoxV2.UserSelectionMode SelectionMode
        {
            get { return recipientsTextBoxV2.SelectionMode; }
            set { recipientsTextBoxV2.SelectionMode = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IResolvable> ResolvedNames
        {
            get { return this.recipientsTextBoxV2.ResolvedNames; }
            set 
            {
                // With no resolver the new list is ignored silently, leaving the current entries
                // in place.
                if (this.Resolver == null) return;
                
                this.recipientsTextBoxV2.ResolvedNames = value; 
            }
        }
        
        /// <summary>
        /// True only when multiple users may be picked, no custom field row is bound, and the
        /// parent is a GroupBox or Panel; OpenGAL uses it to choose which resolver overload to
        /// call.
        /// </summary>
        public bool isGroupsAllowed
        {
            get
            {
                return SelectionMode != RecipientsTextBoxV2.UserSelectionMode.SingleUser &&
                    customFieldRow == null && (this.Parent is GroupBox || this.Parent is Panel);
            }
        }

        public RecipientsBoxV2()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent because the inner box is created there.
            recipientsTextBoxV2.NamesChanged += new EventHandler(this.OnNamesChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RecipientsBoxV2));
            this.recipientsTextBoxV2 = new RecipientsTextBoxV2();
            this.btnCheckNames = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new GradientTableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // recipientsTextBoxV2
            // 
            resources.ApplyResources(this.recipientsTextBoxV2, "recipientsTextBoxV2");
            this.recipientsTextBoxV2.AllowDrop = true;
            this.recipientsTextBoxV2.BackColor = SystemColors.Window;
            this.recipientsTextBoxV2.BorderColor1 = Color.Empty;
            this.recipientsTextBoxV2.BorderColor2 = Color.Empty;
            this.recipientsTextBoxV2.Cursor = Cursors.IBeam;
            this.recipientsTextBoxV2.EnableAutoDragDrop = true;
            this.recipientsTextBoxV2.Name = "recipientsTextBoxV2";
            this.recipientsTextBoxV2.Resolver = null;
            this.recipientsTextBoxV2.Rtf = "{\\rtf1\\fbidis\\ansi\\ansicpg1255\\deff0\\deflang1037{\\fonttbl{\\f0\\fnil\\fcharset177 Tahoma;}}\r\n\\viewkind4\\uc1\\pard\\rtlpar\\qr\\f0\\rtlch\\fs17\\par\r\n}\r\n";
            this.recipientsTextBoxV2.SelectedRtf = "{\\rtf1\\fbidis\\ansi\\ansicpg1255\\deff0\\deflang1037\\uc1 }\r\n";
            this.recipientsTextBoxV2.SelectedText = "";
            this.recipientsTextBoxV2.SelectionLength = 0;
            this.recipientsTextBoxV2.SelectionProtected = false;
            this.recipientsTextBoxV2.SelectionStart = 0;
            this.recipientsTextBoxV2.ZoomFactor = 1F;
            // 
            // btnCheckNames
            // 
            resources.ApplyResources(this.btnCheckNames, "btnCheckNames");
            this.btnCheckNames.Image = SelraNia.Client.UI.Properties.Resources.CheckNames;
            this.btnCheckNames.Name = "btnCheckNames";
            this.btnCheckNames.TabStop = false;
            this.btnCheckNames.UseVisualStyleBackColor = true;
            this.btnCheckNames.Click += new EventHandler(this.btnCheckNames_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = Color.Transparent;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnCheckNames, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.recipientsTextBoxV2, 0, 0);
            this.tableLayoutPanel1.EndColor = Color.Empty;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.StartColor = Color.Empty;
            // 
            // RecipientsBoxV2
            // 
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.ForeColor = SystemColors.ControlText;
            this.MinimumSize = new Size(75, 21);
            this.Name = "RecipientsBoxV2";
            resources.ApplyResources(this, "$this");
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public void ClearNames()
        {
            this.recipientsTextBoxV2.ClearAllItems();
        }

        public void AddUnresolvedNames(List<string> nameList, bool clearOldNames, bool cancelable)
        {
            this.recipientsTextBoxV2.AddUnresolvedItems(nameList, clearOldNames, cancelable);
        }

        /// <summary>
        /// Splits on the whole delimiter string, drops empty pieces, then trims each one. For
        /// example, "a; ;b" with ";" gives "a", "", "b", because " " survives the split and only
        /// becomes empty after trimming. Null or empty input returns early without clearing old
        /// names, even when clearOldNames is true.
        /// </summary>
        public void AddUnresolvedNames(string concatenatedNames, string delimiter, bool clearOldNames)
        {
            if (string.IsNullOrEmpty(concatenatedNames))
            {
                return;
            }
            List<string> nameList = new List<string>();
            foreach (string str in concatenatedNames.Split(new string[] { delimiter }, StringSplitOptions.RemoveEmptyEntries))
            {
                nameList.Add(str.Trim());
            }
            // This overload never lets the add be cancelled.
            this.recipientsTextBoxV2.AddUnresolvedItems(nameList, clearOldNames, false);
        }

        public void AddUnresolvedNames(string concatenatedNames, bool clearOldNames)
        {
            AddUnresolvedNames(concatenatedNames, Delimiter, clearOldNames);
        }

        /// <summary>
        /// Shows the address list repeatedly until the selection suits the mode. In SingleUser or
        /// SingleUserOrGroup mode, picking two entries shows a message and reopens the list, while
        /// picking one ends the loop. Any other mode accepts three entries at once. Does nothing
        /// when there is no resolver.
        /// </summary>
        public void OpenGAL(string buttonText) 
        {
            if (this.recipientsTextBoxV2.Resolver != null)
            {
                List<IResolvable> newNames = new List<IResolvable>();
                while (true)
                {
                    if (!isGroupsAllowed)
                    {
                        // When groups are not allowed, the overload with the extra trailing false
                        // is called.
                        newNames = this.recipientsTextBoxV2.Resolver.OpenGAL(buttonText, this.ResolvedNames, false, false);
                    }
                    else
                    {
                        newNames = this.recipientsTextBoxV2.Resolver.OpenGAL(buttonText, this.ResolvedNames, false);
                    }

                    // The loop ends on a null or empty result, on any multi-user mode, or when at
                    // most one entry was chosen.
                    if (newNames == null || newNames.Count == 0 || (this.SelectionMode != RecipientsTextBoxV2.UserSelectionMode.SingleUser && this.SelectionMode != RecipientsTextBoxV2.UserSelectionMode.SingleUserOrGroup) || newNames.Count <= 1)
                        break;

                    LocalizedMessageBox.Show(SelraNia.Shared.Resources.Captions.ErrorMultiUserSelection, SelraNia.Shared.Resources.Captions.TitleInformation, MessageBoxExButtons.OK, MessageBoxIcon.Asterisk);
                }
                // Null leaves the entries unchanged, but an empty list replaces them and so clears
                // the box.
                if (newNames != null)
                    this.recipientsTextBoxV2.ResolvedNames = newNames;
            }
        }

        /// <summary>
        /// Clearing customFieldRow makes EndCurrentEdit write back to the dataset.
        /// </summary>
        public void Bind(CDocDataSet docDS, DocRightsEnum docRightsEnum)
        {
            this.CDocDataSetSource = docDS;
            this.customFieldRow = null;
            this.docRightsEnum = docRightsEnum;
            this.ResolvedNames = createUserList(docDS, this.docRightsEnum);
        }

        /// <summary>
        /// Clearing the dataset makes EndCurrentEdit write to this row instead; docRightsEnum keeps
        /// its earlier value.
        /// </summary>
        public void Bind(CDocDataSet.CustomFieldsRow row)
        {
            this.CDocDataSetSource = null;
            this.customFieldRow = row;
            this.ResolvedNames = createUserList(row);
        }

        /// <summary>
        /// StringValue holds comma-separated IDs, and FieldDisplayString holds names split on each
        /// character of Delimiter. The names serve only to check that the counts match; a mismatch
        /// throws ArgumentException. Only the trimmed IDs are resolved, and entries that resolve to
        /// null are dropped. For example, "a@x,b@x" with "A; B" and Delimiter ";" gives two IDs and
        /// two names.
        /// </summary>
        private List<IResolvable> createUserList(CDocDataSet.CustomFieldsRow row)
        {
            string fieldValue = row.StringValue;
            string fieldDisplayString = row.FieldDisplayString;
            if (fieldValue == null || fieldDisplayString == null)
                return new List<IResolvable>();

            string[] fieldVals = fieldValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] fieldDisplayStrings = fieldDisplayString.Split(this.Delimiter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (fieldVals.Length != fieldDisplayStrings.Length)
            {
                throw new System.ArgumentException("There are " + ((fieldVals.Length > fieldDisplayStrings.Length) ? "more" : "less") + " IDs then names in the custom field row");
            }
            List<IResolvable> list = new List<IResolvable>();
            for (int i = 0; i < fieldVals.Length; i++)
            {
                IResolvable item = this.Resolver.ResolveUserName(fieldVals[i].Trim(), false);
                if (item != null)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        private List<IResolvable> createUserList(CDocDataSet docDS, DocRightsEnum right)
        {
            List<IResolvable> list = new List<IResolvable>();
            // Filters Rights to rows whose Right column equals the enum's integer value, keeps
            // only current rows and orders them by SortIndex.
            foreach (object rowView in new DataView(docDS.Rights, "Right = " + ((int)right), "SortIndex", DataViewRowState.CurrentRows))
            {
                CDocDataSet.UsersRow usersRow = ((CDocDataSet.RightsRow) ((DataRowView) rowView).Row).UsersRow;
                IResolvable resolvable = new ResolvedGALEntry(usersRow.PrincipalName);
                try
                {
                    // Email is tried first and the principal name is used when email is empty; if
                    // resolving throws, the error is logged and the principal name is tried once
                    // more.
                    string name = string.IsNullOrEmpty(usersRow.Email) ? usersRow.PrincipalName : usersRow.Email;
                    resolvable = Resolver.ResolveUserName(name, false);
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Debug("createUserList error: ", ex);
                    resolvable = this.Resolver.ResolveUserName(usersRow.PrincipalName, false);
                }
                if (resolvable != null)
                {
                    list.Add(resolvable);
                }
            }
            return list;
        }

        /// <summary>
        /// A bound dataset takes precedence, and the resolver writes the users into it under the
        /// stored right. For a custom field row, SMTP addresses are joined with commas and names
        /// with Delimiter plus a space. For example, two users give "a@x,b@x". With no users both
        /// fields become empty strings.
        /// </summary>
        public void EndCurrentEdit()
        {
            List<IResolvable> newUsers = recipientsTextBoxV2.ResolvedNames;
            if (this.CDocDataSetSource != null)
            {
                Resolver.AddUsersToDataSource(newUsers, CDocDataSetSource, this.docRightsEnum);
            }
            else if (this.customFieldRow != null)
            {
                StringBuilder emailBuilder = new StringBuilder();
                StringBuilder nameBuilder = new StringBuilder();

                foreach (IResolvable iResolvable in newUsers)
                {
                    emailBuilder.Append(iResolvable.SMTPAddress).Append(",");
                    nameBuilder.Append(iResolvable.Name).Append(Delimiter + " ");
                }
                // Trimming the last separator needs this guard, because Remove on an empty builder
                // would fail.
                if (emailBuilder.Length > 0 && nameBuilder.Length > 0)
                {
                    emailBuilder.Remove(emailBuilder.Length - 1, 1);
                    nameBuilder.Remove(nameBuilder.Length - 1, 1);
                }

                this.customFieldRow.FieldDisplayString = nameBuilder.ToString();
                this.customFieldRow.StringValue = emailBuilder.ToString();
            }
        }

        public void ResolveAll()
        {
            // Resolves with no owner window.
            ResolveAll(null);
        }

        public void ResolveAll(IWin32Window owner)
        {
            this.recipientsTextBoxV2.ResolveAll(owner);
        }

        /// <summary>
        /// Joins the chosen property of every entry with Delimiter and a space, using Name when the
        /// property is empty. With ";" and names A and B, the builder holds "A; B; " and the trim
        /// returns "A; B". An empty list returns "".
        /// </summary>
        private string getResolvedPropertyCSV(ResolvedDataType type)
        {
            StringBuilder builder = new StringBuilder();
            List<IResolvable> names = this.ResolvedNames;
            foreach (IResolvable iResolvable in names)
            {
                string fieldToAdd;
                if (type == ResolvedDataType.Names)
                {
                    fieldToAdd = iResolvable.Name;
                }
                else if (type == ResolvedDataType.Titles)
                {
                    fieldToAdd = iResolvable.JobTitle;
                }
                else
                {
                    fieldToAdd = iResolvable.SMTPAddress;
                }
                if (string.IsNullOrEmpty(fieldToAdd))
                {
                    fieldToAdd = iResolvable.Name;
                }
                builder.Append(fieldToAdd).Append(Delimiter).Append(" ");
            }
            string str = builder.ToString();
            if (names.Count > 0)
            {
                // Cuts the final delimiter and space, which are added after every entry.
                str = str.Substring(0, str.Length - " ".Length - Delimiter.Length);
            }
            return str;
        }

        public static void ShowOnlySingleUserAllowedWarning()
        {
            // Shows the warning with no owner window.
            ShowOnlySingleUserAllowedWarning(null);
        }

        public static void ShowOnlySingleUserAllowedWarning(IWin32Window owner)
        {
            SelraNia.Client.UI.MessageBoxExLib.LocalizedMessageBox.Show(owner, SelraNia.Client.UI.Properties.Resources.OnlySingleUserAllowed, SelraNia.Client.UI.Properties.Resources.PayAttention, SelraNia.Client.UI.MessageBoxExLib.MessageBoxExButtons.OK, MessageBoxIcon.Exclamation);
        }

        private void OnNamesChanged(object sender, EventArgs e)
        {
            // Writes back first so NamesChanged handlers see the bound data already updated.
            EndCurrentEdit();
            if (m_namesChanged != null)
            {
                m_namesChanged(this, e);
            }
        }

        private void btnCheckNames_Click(object sender, EventArgs e)
        {
            // Uses the inner box's parameterless ResolveAll instead of this control's owner-aware
            // overload.
            this.recipientsTextBoxV2.ResolveAll();
        }
    }
}
