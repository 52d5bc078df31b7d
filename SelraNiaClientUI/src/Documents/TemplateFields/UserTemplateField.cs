/*
 * Template field that lets the user pick one or more users in a recipients box, with a button that
 * calls the box's OpenGAL. It replaces the base binding: DataSource hands the row to the box's own
 * Bind method and hooks its Leave and NamesChanged events. Names are then resolved when focus
 * leaves and the current edit is ended whenever the names change. Values are read back from the
 * box's ResolvedNamesIDs, with the box delimiter swapped for a comma.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.ClientDataSets;
using Janus.Windows.GridEX;
using SelraNia.Client.Common.Resolve;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Documents.TemplateFields
{
    public class UserTemplateField : BaseTemplateField
    {
        #region FIELDS
        private const string VALUE_DELIMITER = ",";
        private ABGalButton gbOpenGal;
        private RecipientsBoxV2 rcpRecipientBox;
        #endregion

        #region PROPERTIES

        [Browsable(false)]
        public bool IsMultiSelect
        {
            get
            {
                // Any selection mode other than SingleUser counts as multi-select.
                if (rcpRecipientBox.SelectionMode == RecipientsTextBoxV2.UserSelectionMode.SingleUser)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            { 
                if (value)
                {
                    rcpRecipientBox.SelectionMode = RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
                }
                else
                {
                    rcpRecipientBox.SelectionMode = RecipientsTextBoxV2.UserSelectionMode.SingleUser;
                }
            }
        }

        [Browsable(false)]
        protected override string DisplayMember
        {
            get
            {
                return "ResolvedNamesIDs";
            }
        }

        [Browsable(false)]
        public override string ValueDisplayString
        {
            get
            {
                string value = rcpRecipientBox.ResolvedNamesIDs;
                if (value != null)
                {
                    // The box delimiter is ';' as set in InitializeComponent, so for example 'a;b'
                    // becomes 'a,b'. A null value is returned as null.
                    value = value.Replace(rcpRecipientBox.Delimiter, VALUE_DELIMITER);
                }

                return value;
            }
        }

        [Browsable(false)]
        public override string ValueAsString
        {
            get
            {
                return this.ValueDisplayString;
            }
        }

        [Browsable(false)]
        public override object DataSource
        {
            get
            {
                return m_dataSource;
            }
            set
            {
                m_dataSource = value;
                rcpRecipientBox.DataBindings.Clear();
                // The value is converted with as, so a source that is not a CustomFieldsRow
                // reaches Bind as null. The base DataSource setter is not called, so no binding is
                // made through DisplayMember here.
                rcpRecipientBox.Bind(m_dataSource as CDocDataSet.CustomFieldsRow);
                rcpRecipientBox.Leave += new EventHandler(rcpRecipientBox_Leave);
                rcpRecipientBox.NamesChanged += new EventHandler(rcpRecipientBox_NamesChanged);
            }
        }

        public IResolver ResolverInstance
        {
            get
            {
                return rcpRecipientBox.Resolver;
            }
            set
            {
                rcpRecipientBox.Resolver = value;
            }
        }
        #endregion

        #region CTOR

        /// <summary>
        /// Builds only the designer layout; DataMember, FieldControl and the resolver stay unset.
        /// </summary>
        public UserTemplateField()
        {
            InitializeComponent();
        }

        public UserTemplateField(CTemplateDataset dsTemplate, long fieldId, IResolver resolverInstance, bool isMultiSelect)
            : base(dsTemplate, fieldId)
        {
            this.InitializeComponent();
            this.DataMember = "StringValue";
            // InitializeComponent must run before these lines, because rcpRecipientBox is created
            // there and the following properties forward to it. Assigning FieldControl lets the
            // base ClearBinding and RefreshData act on the recipients box.
            this.FieldControl = this.rcpRecipientBox;
            this.ResolverInstance = resolverInstance;
            this.IsMultiSelect = isMultiSelect;
        }
        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserTemplateField));
            this.rcpRecipientBox = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
            this.gbOpenGal = new SelraNia.Client.UI.CommonControls.ABGalButton();
            this.SuspendLayout();
            // 
            // rcpRecipientBox
            // 
            this.rcpRecipientBox.AccessibleDescription = null;
            this.rcpRecipientBox.AccessibleName = null;
            resources.ApplyResources(this.rcpRecipientBox, "rcpRecipientBox");
            this.rcpRecipientBox.BackColor = System.Drawing.Color.Transparent;
            this.rcpRecipientBox.BackgroundImage = null;
            this.rcpRecipientBox.BorderColor1 = System.Drawing.SystemColors.GradientInactiveCaption;
            this.rcpRecipientBox.BorderColor2 = System.Drawing.SystemColors.GradientInactiveCaption;
            this.rcpRecipientBox.CDocDataSetSource = null;
            this.rcpRecipientBox.Delimiter = ";";
            this.rcpRecipientBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rcpRecipientBox.MinimumSize = new System.Drawing.Size(75, 21);
            this.rcpRecipientBox.Name = "rcpRecipientBox";
            this.rcpRecipientBox.Resolver = null;
            this.rcpRecipientBox.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            // 
            // gbOpenGal
            // 
            this.gbOpenGal.AccessibleDescription = null;
            this.gbOpenGal.AccessibleName = null;
            resources.ApplyResources(this.gbOpenGal, "gbOpenGal");
            this.gbOpenGal.BackgroundImage = null;
            this.gbOpenGal.HighlightActiveButton = false;
            this.gbOpenGal.Image = ((System.Drawing.Image)(resources.GetObject("gbOpenGal.Image")));
            this.gbOpenGal.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Near;
            this.gbOpenGal.Name = "gbOpenGal";
            this.gbOpenGal.TextHorizontalAlignment = Janus.Windows.EditControls.TextAlignment.Empty;
            this.gbOpenGal.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.gbOpenGal.Click += new System.EventHandler(this.gbOpenGal_Click);
            // 
            // UserTemplateField
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.gbOpenGal);
            this.Controls.Add(this.rcpRecipientBox);
            this.Name = "UserTemplateField";
            this.ResumeLayout(false);

        }

        #endregion

        #region METHODS

        private void gbOpenGal_Click(object sender, EventArgs e)
        {
            // Opens the picker on the recipients box itself, so chosen users land in the same box
            // the value is read from.
            rcpRecipientBox.OpenGAL("User(s)");
        }

        private void rcpRecipientBox_NamesChanged(object sender, EventArgs e)
        {
            rcpRecipientBox.EndCurrentEdit();
        }

        private void rcpRecipientBox_Leave(object sender, EventArgs e)
        {
            rcpRecipientBox.ResolveAll();
        }
        #endregion
    }
}
