/*
 * Provides a role picker (a drop-down button whose menu lists roles) and a users box whose picks
 * depend on the chosen role. Bind fills the menu from a DataTable and adds the "DEF" placeholder,
 * so it must run before any role is selected. Menu clicks and SetSelectedRole both go through
 * SelectContextMenuItem, which updates the button caption, the stored key and whether the users
 * box is usable. ChosenRole and ChosenEmails read the state back, and both return empty while the
 * control counts as disabled.
 */
namespace SelraNia.Client.UI.CommonControls
{
    using SelraNia.Client.Common.Resolve;
    using SelraNia.Client.UI.Properties;
    using Janus.Windows.EditControls;
    using Janus.Windows.UI;
    using Janus.Windows.UI.CommandBars;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Role drop-down plus users box. Users can be picked only while a role other than the "DEF"
    /// placeholder is selected and the control is enabled.
    /// </summary>
    public class ABUserRoleBox : UserControl
    {
        /// <summary>
        /// Designer-created command that nothing else in the control refers to.
        /// </summary>
        private UICommand None;
        private UIButton btnRoles;
        private UICommandManager cmContextMenuContainer;
        private IContainer components;
        private UIContextMenu cmRolesDropDownMenu;
        /// <summary>
        /// Placeholder key; ChosenRole maps it to the "" that callers see as "no role".
        /// </summary>
        private const string DEFAULT_ITEM_VALUE = "DEF";
        private DataTable m_dataTable;
        private DataColumn m_keyCol;
        /// <summary>
        /// Key of the current menu item, kept separately because the menu itself does not track a
        /// selection here.
        /// </summary>
        private string m_selectedKey;
        private DataColumn m_valueCol;
        private const string NONE_VALUE = "";
        private RecipientsBoxV2 rbUsers;
        private UIRebar BottomRebar1;
        private UIRebar LeftRebar1;
        private UIRebar RightRebar1;
        private UIRebar TopRebar1;
        private UICommand None1;
        private const string USERS_DELIMITER = ",";

        public ABUserRoleBox()
        {
            this.InitializeComponent();
            // "DEF" is the key of the placeholder item; ChosenRole reports it as "".
            this.m_selectedKey = "DEF";
        }

        /// <summary>
        /// Rebuilds the menu: the placeholder comes first and is selected, then one command per
        /// row, with Key from keyColumn and Text from valueColumn.
        /// </summary>
        public void Bind(DataTable dataTable, DataColumn keyColumn, DataColumn valueColumn, object userResolverAgent)
        {
            this.m_keyCol = keyColumn;
            this.m_valueCol = valueColumn;
            this.m_dataTable = dataTable;
            // Resets the menu to the placeholder alone and selects it, so rows from an earlier
            // Bind are dropped and the users box starts disabled and empty.
            this.ClearCommandItems();
            // Rows are read in table order, so the menu lists roles in that order after the
            // placeholder.
            DataTableReader reader = this.m_dataTable.CreateDataReader();
            while (reader.Read())
            {
                UICommand command = new UICommand {
                    Key = reader[keyColumn.ColumnName].ToString(),
                    Text = reader[valueColumn.ColumnName].ToString()
                };
                this.cmRolesDropDownMenu.Commands.Add(command);
            }
            reader.Close();
            // The handler is attached here rather than in InitializeComponent, so menu clicks have
            // an effect only after Bind.
            this.btnRoles.DropDownContextMenu.CommandClick += new CommandEventHandler(this.DropDownContextMenu_CommandClick);
            // userResolverAgent must implement IResolver or this cast throws InvalidCastException;
            // null is passed through.
            this.rbUsers.Resolver = (IResolver) userResolverAgent;
        }

        private void btnRoles_Click(object sender, EventArgs e)
        {
            // Opens the address list only when a real role is chosen and the control is enabled.
            if (this.ChosenRole != "")
            {
                this.rbUsers.OpenGAL("Selected Users");
            }
        }

        private void ClearCommandItems()
        {
            this.cmRolesDropDownMenu.Commands.Clear();
            if (!this.cmRolesDropDownMenu.Commands.Contains("DEF"))
            {
                UICommand command = new UICommand {
                    Key = "DEF",
                    Text = Properties.Resources.RoleBoxNoneItem,
                    DefaultItem = Janus.Windows.UI.InheritableBoolean.True
                };
                this.cmRolesDropDownMenu.Commands.Add(command);
            }
            // Selecting the placeholder goes through the normal path, which also disables and
            // clears the users box.
            this.SelectContextMenuItem(this.cmRolesDropDownMenu.Commands["DEF"]);
        }

        private void DisableControls()
        {
            // Both parts off makes Enabled false, so ChosenRole and ChosenEmails return empty.
            this.btnRoles.Enabled = this.rbUsers.Enabled = false;
        }

        /// <summary>
        /// Menu clicks share the same selection path as SetSelectedRole.
        /// </summary>
        private void DropDownContextMenu_CommandClick(object sender, CommandEventArgs e)
        {
            this.SelectContextMenuItem(e.Command);
        }

        /// <summary>
        /// Leaves the users box disabled and emptied when no real role is selected.
        /// </summary>
        private void EnableControls()
        {
            // Must precede the ChosenRole check: with both parts disabled, Enabled is false and
            // ChosenRole would always be "".
            this.btnRoles.Enabled = true;
            if (this.ChosenRole != "")
            {
                this.rbUsers.Enabled = true;
            }
            else
            {
                this.rbUsers.Enabled = false;
                this.rbUsers.ClearNames();
            }
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ABUserRoleBox));
            this.btnRoles = new UIButton();
            this.cmRolesDropDownMenu = new UIContextMenu();
            this.cmContextMenuContainer = new UICommandManager(this.components);
            this.BottomRebar1 = new UIRebar();
            this.LeftRebar1 = new UIRebar();
            this.RightRebar1 = new UIRebar();
            this.TopRebar1 = new UIRebar();
            this.rbUsers = new RecipientsBoxV2();
            this.None1 = new UICommand("None");
            this.None = new UICommand("None");
            ((System.ComponentModel.ISupportInitialize) this.cmRolesDropDownMenu).BeginInit();
            ((System.ComponentModel.ISupportInitialize) this.cmContextMenuContainer).BeginInit();
            ((System.ComponentModel.ISupportInitialize) this.BottomRebar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize) this.LeftRebar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize) this.RightRebar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize) this.TopRebar1).BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.btnRoles, "btnRoles");
            this.btnRoles.ButtonStyle = ButtonStyle.DropDown;
            this.btnRoles.DropDownContextMenu = this.cmRolesDropDownMenu;
            this.btnRoles.Name = "btnRoles";
            this.btnRoles.Click += new EventHandler(this.btnRoles_Click);
            this.cmRolesDropDownMenu.CommandManager = this.cmContextMenuContainer;
            this.cmRolesDropDownMenu.Key = "ContextMenu1";
            this.cmRolesDropDownMenu.UseThemes = Janus.Windows.UI.InheritableBoolean.True;
            this.cmRolesDropDownMenu.VisualStyle = Janus.Windows.UI.VisualStyle.OfficeXP;
            this.cmContextMenuContainer.BottomRebar = this.BottomRebar1;
            this.cmContextMenuContainer.ContainerControl = this;
            UIContextMenu[] menus1 = new UIContextMenu[] { this.cmRolesDropDownMenu };
            this.cmContextMenuContainer.ContextMenus.AddRange(menus1);
            this.cmContextMenuContainer.Id = new Guid("54222283-294e-4fda-8e35-2f8f95e321e9");
            this.cmContextMenuContainer.LeftRebar = this.LeftRebar1;
            this.cmContextMenuContainer.RightRebar = this.RightRebar1;
            this.cmContextMenuContainer.TopRebar = this.TopRebar1;
            this.BottomRebar1.CommandManager = this.cmContextMenuContainer;
            resources.ApplyResources(this.BottomRebar1, "BottomRebar1");
            this.BottomRebar1.Name = "BottomRebar1";
            this.LeftRebar1.CommandManager = this.cmContextMenuContainer;
            resources.ApplyResources(this.LeftRebar1, "LeftRebar1");
            this.LeftRebar1.Name = "LeftRebar1";
            this.RightRebar1.CommandManager = this.cmContextMenuContainer;
            resources.ApplyResources(this.RightRebar1, "RightRebar1");
            this.RightRebar1.Name = "RightRebar1";
            this.TopRebar1.CommandManager = this.cmContextMenuContainer;
            resources.ApplyResources(this.TopRebar1, "TopRebar1");
            this.TopRebar1.Name = "TopRebar1";
            resources.ApplyResources(this.rbUsers, "rbUsers");
            this.rbUsers.BackColor = Color.Transparent;
            this.rbUsers.BorderColor1 = SystemColors.GradientInactiveCaption;
            this.rbUsers.BorderColor2 = SystemColors.GradientInactiveCaption;
            this.rbUsers.CDocDataSetSource = null;
            this.rbUsers.Delimiter = ";";
            this.rbUsers.ForeColor = SystemColors.ControlText;
            this.rbUsers.MinimumSize = new Size(190, 0x15);
            this.rbUsers.Name = "rbUsers";
            this.rbUsers.Resolver = null;
            this.rbUsers.SelectionMode = RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            this.None1.Key = "None";
            this.None1.Name = "None1";
            this.None.Key = "None";
            this.None.Name = "None";
            resources.ApplyResources(this.None, "None");
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.rbUsers);
            base.Controls.Add(this.btnRoles);
            base.Name = "ABUserRoleBox";
            ((System.ComponentModel.ISupportInitialize) this.cmRolesDropDownMenu).EndInit();
            ((System.ComponentModel.ISupportInitialize) this.cmContextMenuContainer).EndInit();
            ((System.ComponentModel.ISupportInitialize) this.BottomRebar1).EndInit();
            ((System.ComponentModel.ISupportInitialize) this.LeftRebar1).EndInit();
            ((System.ComponentModel.ISupportInitialize) this.RightRebar1).EndInit();
            ((System.ComponentModel.ISupportInitialize) this.TopRebar1).EndInit();
            base.ResumeLayout(false);
        }

        public void ResolveUsers()
        {
            this.rbUsers.ResolveAll();
        }

        private void SelectContextMenuItem(UICommand command)
        {
            try
            {
                // Text measured in Tahoma 8pt plus a 2-pixel margin. If it is wider than the
                // button, only the first five characters and ".." are shown. Any failure while
                // measuring or cutting falls back to the full text.
                if ((new Control().CreateGraphics().MeasureString(command.Text, new Font("Tahoma", 8f)).Width + 2f) > this.btnRoles.Width)
                {
                    // Example: "Administrator" on a narrow button becomes "Admin..". A text
                    // shorter than five characters makes Substring throw, and the catch below then
                    // shows the full text.
                    this.btnRoles.Text = command.Text.Substring(0, 5) + "..";
                }
                else
                {
                    this.btnRoles.Text = command.Text;
                }
            }
            catch (Exception)
            {
                this.btnRoles.Text = command.Text;
            }
            // Stored after the caption but before the check below, so ChosenRole already sees the
            // new key.
            this.m_selectedKey = command.Key;
            // Also true while the whole control is disabled, so selecting then clears the users as
            // well.
            if (this.ChosenRole == "")
            {
                this.rbUsers.Enabled = false;
                this.rbUsers.ClearNames();
            }
            else
            {
                this.rbUsers.Enabled = true;
            }
        }

        /// <summary>
        /// An unknown role selects the placeholder, which disables and clears the users box.
        /// </summary>
        public void SetSelectedRole(string role)
        {
            // Lookup is by command Key, which Bind took from keyColumn, not by the shown text.
            if (this.cmRolesDropDownMenu.Commands.Contains(role))
            {
                this.SelectContextMenuItem(this.cmRolesDropDownMenu.Commands[role]);
            }
            else
            {
                this.SelectContextMenuItem(this.cmRolesDropDownMenu.Commands["DEF"]);
            }
        }

        public void SetSelectedUsers(string usersList)
        {
            // Expects a comma-separated list, the same form ChosenEmails returns.
            this.rbUsers.AddUnresolvedNames(usersList, ",", true);
        }

        [Browsable(false)]
        public string ChosenEmails
        {
            get
            {
                if (!this.Enabled)
                {
                    return string.Empty;
                }
                // Read only while enabled, so a disabled control never reports picked users.
                string resolvedNamesIDs = this.rbUsers.ResolvedNamesIDs;
                if (resolvedNamesIDs != null)
                {
                    // The box uses ";" internally; callers get commas, e.g. "a;b" becomes "a,b". A
                    // null value is returned unchanged.
                    resolvedNamesIDs = resolvedNamesIDs.Replace(this.rbUsers.Delimiter, ",");
                }
                // May be null if the users box reports null.
                return resolvedNamesIDs;
            }
        }

        [Browsable(false)]
        public bool Enabled
        {
            get
            {
                // False only when both parts are disabled. With a placeholder selected the button
                // stays enabled, so the control still counts as enabled.
                if (!this.btnRoles.Enabled && !this.rbUsers.Enabled)
                {
                    return false;
                }
                return true;
            }
            set
            {
                // True does not always enable the users box; that still depends on the selected
                // role.
                if (value)
                {
                    this.EnableControls();
                }
                else
                {
                    this.DisableControls();
                }
            }
        }

        [Browsable(false)]
        public string ChosenRole
        {
            get
            {
                if (!this.Enabled)
                {
                    return "";
                }
                // Covers the state right after construction and after any placeholder selection.
                if (this.m_selectedKey == "DEF")
                {
                    return "";
                }
                return this.m_selectedKey;
            }
        }

        public int TextBoxWidth
        {
            get => 
                this.rbUsers.Width;
            set
            {
                this.rbUsers.Width = value;
            }
        }

        [Localizable(true)]
        public Point TextBoxLocation
        {
            get => 
                this.rbUsers.Location;
            set
            {
                // Builds a fresh Point from the given coordinates rather than assigning the value
                // directly.
                this.rbUsers.Location = new Point(value.X, value.Y);
            }
        }

        public int RoleButtonWidth
        {
            get => 
                this.btnRoles.Width;
            set
            {
                this.btnRoles.Width = value;
            }
        }
    }
}
