using System;
using System.Configuration;
using System.Diagnostics;

namespace SelraNia.Common.Config
{
    /// <summary>
    /// Holds the connection strings. Each property can be assigned only while it is still null.
    /// </summary>
    public class Databases
    {
        private string selraNia;
        private string activeDirectory;

        public Databases()
        {

            // A Databases created after GlobalSettings is initialized copies the current shared
            // SelraNia string, including one changed at runtime, instead of rereading
            // configuration.
            if (GlobalSettings.DBS != null && GlobalSettings.DBS.SelraNia != null)
                selraNia = GlobalSettings.DBS.SelraNia;
            else
                selraNia = GetConnectionString("SelraNiaDB");


            activeDirectory = GetConnectionString("ActiveDirectory");

        }

        public string SelraNia
        {
            [DebuggerNonUserCode]
            get
            {
                return selraNia;
            }
            [DebuggerNonUserCode]
            set
            {
                SetConnectionString(value, ref selraNia);
            }
        }

        public string ActiveDirectory
        {
            [DebuggerNonUserCode]
            get
            {
                return activeDirectory;
            }
            [DebuggerNonUserCode]
            set
            {
                SetConnectionString(value, ref activeDirectory);
            }
        }

        /// <summary>
        /// Returns null when the name is absent. ConnectionStringSettings.ToString yields the
        /// connection string.
        /// </summary>
        private string GetConnectionString(string connectStringName)
        {
            string connectString = null;

            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[connectStringName];


            if (settings != null)
            {

                connectString = settings.ToString();
            }

            return connectString;
        }

        /// <summary>
        /// Write-once: assigning while the holder is non-null throws. Assigning null leaves the
        /// property settable.
        /// </summary>
        private void SetConnectionString(string connectString, ref string holder)
        {
            if (holder == null)
            {
                holder = connectString;
            }
            else
            {
                throw new Exception("Connection string is already set.");
            }
        }

        /// <summary>
        /// Should only be used in very special cases, most cases a restart of the application is preferred to create a new connection instead.
        /// </summary>
        /// <param name="newConnectionString"></param>
        public void ChangeSelraNiaConnectionString(string newConnectionString)
        {
            if (String.IsNullOrEmpty(newConnectionString))
            {
                throw new ArgumentNullException("newConnectionString");
            }

            // Replaces the string even when it is already set, bypassing the write-once rule of
            // the property setter.
            selraNia = newConnectionString;
        }
    }
}
