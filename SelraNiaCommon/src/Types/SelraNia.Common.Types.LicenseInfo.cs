using System;
using System.Collections.Generic;

namespace SelraNia.Common.Types
{
    /// <summary>
    /// This struct contains all the acitve users license details
    /// userRole-		active user's role
    /// available-		amount of available users
    /// used-		amount of used users 
    /// </summary>
    [Serializable]
    public struct LicenseUserInfo
    {
        /// <summary>
        /// Per-role seat counts; Used is not checked against Available.
        /// </summary>
        private String m_userRole;
        private Int64 m_available;
        private Int64 m_used;

        public string UserRole
        {
            get { return m_userRole; }
            set { m_userRole = value; }
        }
        public Int64 Available
        {
            get { return m_available; }
            set { m_available = value; }
        }
        public Int64 Used
        {
            get { return m_used; }
            set { m_used = value; }
        }
    }

    /// <summary>
    /// This struct contains all the acitve license details
    /// licenseUsers-	list of users
    /// licenseModuls-	 	list of modules
    /// licenseValidFrom-	date that the license is valid from
    /// licenseValidTill-	date that the license is valid till
    /// </summary>
    [Serializable]
    public struct LicenseInfo
    {
        /// <summary>
        /// Each entry pairs a module setting with whether it is enabled.
        /// </summary>
        private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LicenseSettingsEnum, bool>> m_modules;
        private System.Collections.Generic.List<LicenseUserInfo> m_users;
        private System.DateTime m_validForm;
        private System.DateTime m_validTill;

        /// <summary>
        /// Creates an empty list on first read, so the getter never returns null; because this is a
        /// struct, a copy creates its own list.
        /// </summary>
        public System.Collections.Generic.List<LicenseUserInfo> UsersDetails
        {
            get
            {
                if (m_users == null)
                {
                    m_users = new System.Collections.Generic.List<LicenseUserInfo>();
                }
                return m_users;
            }
            set { m_users = value; }
        }
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LicenseSettingsEnum, bool>> ModulesDetails
        {
            get
            {
                if (m_modules == null)
                {
                    m_modules = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LicenseSettingsEnum, bool>>();
                }
                return m_modules;
            }
            set { m_modules = value; }
        }
        public DateTime ValidFrom
        {
            get { return m_validForm; }
            set { m_validForm = value; }
        }
        public DateTime ValidTill
        {
            get { return m_validTill; }
            set { m_validTill = value; }
        }
    }
}
