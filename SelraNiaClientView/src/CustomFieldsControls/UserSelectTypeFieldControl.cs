/*
 * A Windows Forms control for a custom field whose value is a set of users, made of a field label,
 * a user picker and a button that calls the picker's OpenGal. DataBind fills the label and picker
 * from CustomFieldRow and then enlarges the layout. UpdateValues rebuilds the row from
 * comma-separated user IDs mapped to names, then rebinds the picker. The picker's NamesChanged and
 * Leave handlers are attached only when the control's Load event fires. DefaultClick stores the
 * field's current string value in local storage as a personal default.
 */
namespace SelraNia.Client.View.CustomFieldsControls
{
    using SelraNia.Client.Common.View;
    using SelraNia.Client.Logic.Helpers;
    using SelraNia.Client.Process.Proxy;
    using SelraNia.Client.View.CommonControls.Users;
    using SelraNia.Common.ClientDataSets;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Janus.Windows.EditControls;

    public class UserSelectTypeFieldControl
        : BaseTypeFieldControl,
            ICDocBindable,
            Iinfluencable
    {
        private IContainer components;
        private Label lblFieldName;
        private UsersSelectBox usersSelectBox1;
        private UIButton btnOpenGal;

        [Browsable(false)]
        public bool IsMultiSelect
        {
            get
            {
                // Any selection mode other than SingleUser counts as multi-select.
                if (usersSelectBox1.SelectionMode == SelraNia.Client.View.CommonControls.Users.UserSelectionMode.SingleUser)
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
                if (value == true)
                {
                    usersSelectBox1.SelectionMode = SelraNia.Client.View.CommonControls.Users.UserSelectionMode.MultipleUsers;
                }
                else
                {
                    usersSelectBox1.SelectionMode = SelraNia.Client.View.CommonControls.Users.UserSelectionMode.SingleUser;
                }
            }
        }

        [System.ComponentModel.SettingsBindable(true)]
        public override string Text
        {
            get
            {
                return lblFieldName.Text;
            }

            set
            {
                lblFieldName.Text = value;
                // Bold is applied only if m_Mandatory is already set when Text is assigned.
                if (m_Mandatory)
                {
                    lblFieldName.Font = new Font(lblFieldName.Font, FontStyle.Bold);
                }
            }
        }

        public UserSelectTypeFieldControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which is what creates the picker.
            this.usersSelectBox1.CheckNamesButtonVisible = false;
        }

        private void SetUserFieldDefaultControlSize()
        {
            // Scales the current size, so a height of 40 becomes 60; the designer's MaximumSize of
            // 1000 by 60 still caps the control itself.
            this.Width = (int)(this.Width * 1.5);
            this.Height = (int)(this.Height * 1.5);
            usersSelectBox1.Size = new Size
                (usersSelectBox1.Size.Width, (int)(usersSelectBox1.Size.Height * 1.5));
            btnOpenGal.Size = new Size
                (btnOpenGal.Size.Width, (int)(btnOpenGal.Size.Height * 1.5));
        }

        #region Overrides
        public override void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            // Runs before the lines below that read CustomFieldRow.
            base.DataBind(userID, data, template);
            this.usersSelectBox1.Bind(CustomFieldRow);
            // Writes the label directly, so the Text setter's bold handling is not applied here.
            this.lblFieldName.Text = CustomFieldRow.FieldName + " :";
            // IMP use lblFieldName when calculating the mandatory icon size -> for label resize
            this.janusSuperTip1.SetSuperTip(lblFieldName, settings);
            this.usersSelectBox1.AllowCopyUsers = true;
            this.usersSelectBox1.Label = CustomFieldRow.FieldName;
            // The base sizing runs first and the 1.5 scaling is applied on top of its result.
            SetDefaultControlSize(lblFieldName);
            SetUserFieldDefaultControlSize();
        }
        #endregion
     
        #region Implementation of ICDocBindable
        public void UndoDataBind()
        {
        }
        #endregion


        #region Field Logic
        private void RegisterEvents()
        {
            // Attached from the Load handler, so the picker raises nothing to this control before
            // Load.
            usersSelectBox1.NamesChanged += usersSelectBox1_NamesChanged;
            usersSelectBox1.Leave += usersSelectBox1_Leave;
        }

        public void UpdateValues(long userID, Dictionary<long, List<KeyValuePair<string, string>>> fieldsValues)
        {
            // Acts only when the field has a non-null, non-empty list; otherwise the row and
            // picker are left as they are. Only the first pair's value is used.
            if (fieldsValues.ContainsKey(FieldId) &&
                fieldsValues[FieldId] != null &&
                fieldsValues[FieldId].Count > 0)
            {
                var displayValue = fieldsValues[FieldId][0];

                string[] users = displayValue.Value.Split(',');

                List<string> listNames = new List<string>();

                Dictionary<long, string> idNameMapper =
                    TypeHelper.GetNameIDMapperFromFieldDefaults(userID, DataSet.PrimaryDoc.CustomTemplateID);

                foreach (var user in users)
                {
                    long userId;

                    // An entry that fails to parse leaves userId at 0. For "12,x,7", IDs 12 and 7
                    // are looked up, and "x" is looked up as 0.
                    long.TryParse(user, out userId);

                    string userName = idNameMapper.ContainsKey(userId) ? idNameMapper[userId] : null;
                    // IDs missing from the mapper or mapped to an empty name are dropped silently.
                    if (!string.IsNullOrEmpty(userName))
                    {
                        listNames.Add(userName.Trim());
                    }
                }

                // Names are joined with commas for the stored value and with semicolons for
                // display, so "Ann" and "Bob" give "Ann,Bob" and "Ann;Bob". The picker is then
                // rebound so it shows them.
                CustomFieldRow.StringValue = String.Join(",", listNames.ToArray());
                CustomFieldRow.FieldDisplayString = String.Join(";", listNames.ToArray());
                this.usersSelectBox1.Bind(CustomFieldRow);
            }
        }
        #endregion


        #region Event Handling
        private void UserSelectTemplateFieldControl_Load(object sender, EventArgs e)
        {
            RegisterEvents();
        }

        void usersSelectBox1_Leave(object sender, EventArgs e)
        {
            // Resolves the typed names when focus leaves the picker.
            this.usersSelectBox1.ResolveAll();
        }

        void usersSelectBox1_NamesChanged(object sender, EventArgs e)
        {
            // Ends the picker's current edit each time its names change.
            this.usersSelectBox1.EndCurrentEdit();
        }

        private void btnOpenGal_Click(object sender, EventArgs e)
        {
            usersSelectBox1.OpenGal(this.lblFieldName.Text);
        }

        protected override void DefaultClick_Click(object sender, EventArgs e)
        {
            // Stays 0 when there is no dataset or primary document, so the key is built with
            // template 0.
            long templateId = 0;
            if (CustomFieldRow != null)
            {
                if (DataSet != null && DataSet.PrimaryDoc != null)
                {
                    templateId = DataSet.PrimaryDoc.CustomTemplateID;
                }
                // Nothing is written when CustomFieldRow is null. The key combines field, template
                // and user, so each user gets a separate default per template.
                ClientProxy.Instance.LocalStorageAPI.Write(
                    CustomCommandsHelper.GetPersonalDefaultValueKey(CustomFieldRow.FieldID, templateId, UserId),
                    CustomFieldRow.StringValue);
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer's component container, if one exists, before base disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserSelectTypeFieldControl));
            this.usersSelectBox1 = new SelraNia.Client.View.CommonControls.Users.UsersSelectBox();
            this.lblFieldName = new System.Windows.Forms.Label();
            this.btnOpenGal = new Janus.Windows.EditControls.UIButton();
            this.SuspendLayout();
            // 
            // usersSelectBox1
            // 
            this.usersSelectBox1.AccessibleDescription = null;
            this.usersSelectBox1.AccessibleName = null;
            resources.ApplyResources(this.usersSelectBox1, "usersSelectBox1");
            this.usersSelectBox1.BackgroundImage = null;
            this.usersSelectBox1.Font = null;
            this.usersSelectBox1.Name = "usersSelectBox1";
            this.usersSelectBox1.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Black;
            this.usersSelectBox1.Office2007CustomColor = System.Drawing.Color.Empty;
            this.usersSelectBox1.SelectionMode = SelraNia.Client.View.CommonControls.Users.UserSelectionMode.MultipleUsers;
            this.usersSelectBox1.ShowButtonText = false;
            this.usersSelectBox1.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // lblFieldName
            // 
            this.lblFieldName.AccessibleDescription = null;
            this.lblFieldName.AccessibleName = null;
            resources.ApplyResources(this.lblFieldName, "lblFieldName");
            this.lblFieldName.Name = "lblFieldName";
            // 
            // btnOpenGal
            // 
            this.btnOpenGal.AccessibleDescription = null;
            this.btnOpenGal.AccessibleName = null;
            resources.ApplyResources(this.btnOpenGal, "btnOpenGal");
            this.btnOpenGal.BackgroundImage = null;
            this.btnOpenGal.ButtonStyle = Janus.Windows.EditControls.ButtonStyle.Button;
            this.btnOpenGal.Font = null;
            this.btnOpenGal.Name = "btnOpenGal";
            this.btnOpenGal.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.btnOpenGal.Click += new System.EventHandler(this.btnOpenGal_Click);
            // 
            // UserSelectTypeFieldControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.btnOpenGal);
            this.Controls.Add(this.usersSelectBox1);
            this.Controls.Add(this.lblFieldName);
            this.Font = null;
            this.MaximumSize = new System.Drawing.Size(1000, 60);
            this.Name = "UserSelectTypeFieldControl";
            this.Load += new System.EventHandler(this.UserSelectTemplateFieldControl_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
