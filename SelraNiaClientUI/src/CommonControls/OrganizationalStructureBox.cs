/*
 * Lets the user pick one of four scope options (personal, direct employees, specific employees,
 * ignore permissions) and, for specific employees, choose users in an embedded ABUserGalBox. Bind
 * connects that box to a resolver, selects personal, disables the direct and specific options and
 * the box when per-user settings forbid organizational structure, and then clears IsDirty. Every
 * option change sets IsDirty, and only the specific-employees option enables the user box.
 * ChosenEmails returns the resolved IDs joined by commas, or an empty string when the control is
 * disabled.
 */
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common;
using System.Collections.Generic;

namespace SelraNia.Client.UI.CommonControls
{
    public partial class OrganizationalStructureBox : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Delimiter for both the ChosenEmails output and the list passed to SetSelectedUsers.
        /// </summary>
        private const string USERS_DELIMITER = ",";

        #region Properties
        [System.ComponentModel.Browsable(false)]
        public string ChosenEmails
        {
            get
            {
                // A disabled control reports no users, whatever the box holds.
                if (!this.Enabled)
                    return string.Empty;
                string result =  abUserGalBox1.ResolvedNamesIDs;
                // A null result from the box is returned as null; otherwise each box delimiter
                // becomes a comma.
                if (result != null)
                    result = result.Replace(abUserGalBox1.BoxDelimiter, USERS_DELIMITER);
                return result;
            }
        }

        public bool IgnorePermissionEnabled
        {
            get { return btnIgnorePermissions.Enabled; }
            set { btnIgnorePermissions.Enabled = value; }
        }
        
        public bool IgnorePermissionVisible 
        {
            get { return btnIgnorePermissions.Visible; }
            set { btnIgnorePermissions.Visible = value; }        
        }

        public bool IgnorePermissionSelected
        {
            get { return btnIgnorePermissions.Checked; }
            set { btnIgnorePermissions.Checked = value; }
        }

        /// <summary>
        /// Setting Checked to a new value fires CheckedChanged, which sets IsDirty.
        /// </summary>
        public bool PersonalSelected
        {
            get { return btnPersonal.Checked; }
            set { btnPersonal.Checked = value; }
        }

        public bool DirectEmployeesEnabled
        {
            get { return btnDirectEmployees.Enabled; }
            set { btnDirectEmployees.Enabled = value; }

        }

        public bool DirectEmployeesSelected
        {
            get { return btnDirectEmployees.Checked; }
            set { btnDirectEmployees.Checked = value; }
        }

        public bool SpecificEmployeesEnabled
        {
            get { return btnSpecificEmployees.Enabled; }
            set { btnSpecificEmployees.Enabled = value; }
        }

        public bool SpecificEmployeesSelected
        {
            get { return btnSpecificEmployees.Checked; }
            set { btnSpecificEmployees.Checked = value; }
        }

        
        public List<IResolvable> SpecificEmployeesUsers
        {
            get { return abUserGalBox1.ResolvedNames;}
            
        }

        
        /// <summary>
        /// Write-only; the value goes straight to the user box.
        /// </summary>
        public string SpecificEmployeeUsers { set{ abUserGalBox1.SpecificEmployeeUsers = value;} }

        public bool IsDirty
        {
            get
            {
                return abUserGalBox1.IsDirty;
            }
            set
            {
                abUserGalBox1.IsDirty = value;
            }
        }
        #endregion Properties

        #region Constructor
        public OrganizationalStructureBox()
        {
            InitializeComponent();
        }
        #endregion Constructor

        #region Public Methods
        public void Bind(long userID, object userResolverAgent)
        {
            abUserGalBox1.Bind(userResolverAgent);
            PersonalSelected = true;
            var settings = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(userID);
            // With null settings, all options stay enabled.
            if (settings != null && !settings.CanOrganizationalStructure)
            {
                // The ignore-permissions option is left as it was.
                btnDirectEmployees.Enabled =
                    btnSpecificEmployees.Enabled = false;
                abUserGalBox1.Enable = false;
            }
            // Must come last: PersonalSelected = true above fires CheckedChanged and sets IsDirty,
            // so this clears it.
            IsDirty = false;
        }

        public void ResolveUsers()
        {
            abUserGalBox1.ResolveUsers();
        }

        public void SetSelectedUsers(string usersList)
        {
            abUserGalBox1.SetSelectedUsers(usersList, USERS_DELIMITER);       
        }
      
        #endregion Public Methods

        #region Private Event Handlers
        
        void btnSpecificEmployees_CheckedChanged(object sender, System.EventArgs e)
        {
            // Also fires on uncheck, so the user box is disabled as soon as another option is
            // chosen.
            abUserGalBox1.Enable = btnSpecificEmployees.Checked;
            btn_CheckedChanged(sender, e);
        }

        void btn_CheckedChanged(object sender, System.EventArgs e)
        {
            // A switch between options fires this for both buttons, so IsDirty ends up true either
            // way.
            IsDirty = true;
        }
        #endregion Event Handlers
    }}
