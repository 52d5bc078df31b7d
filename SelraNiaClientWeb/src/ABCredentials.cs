using System.Security;
using Kerr;

namespace SelraNia.Client.Web
{
    /// <summary>
    /// Server credentials taken from the Windows credential store or the login prompt. A user
    /// name given as DOMAIN\user is split into <see cref="Domain"/> and <see cref="UserName"/>.
    /// </summary>
    public class ABCredentials
    {
        private readonly string m_userName = string.Empty;
        private readonly string m_domain = string.Empty;
        private readonly SecureString m_password;
        private readonly bool m_aborted;

        /// <summary>
        /// Wraps a stored or entered credential; null gives empty credentials.
        /// </summary>
        public ABCredentials(Credential credential) : this(credential, false)
        {
        }

        /// <summary>
        /// Wraps a credential; aborted is true when the user cancelled the prompt.
        /// </summary>
        public ABCredentials(Credential credential, bool aborted)
        {
            m_aborted = aborted;
            if (credential == null)
            {
                return;
            }

            string name = credential.UserName ?? string.Empty;
            int separator = name.IndexOf('\\');
            if (separator >= 0)
            {
                m_domain = name.Substring(0, separator);
                name = name.Substring(separator + 1);
            }

            m_userName = name;
            m_password = credential.Password;
        }

        /// <summary>
        /// True when a user name and a password are there and the prompt was not cancelled.
        /// </summary>
        public bool CredentialsExists
        {
            get { return !m_aborted && m_userName.Length > 0 && m_password != null; }
        }

        public string UserName
        {
            get { return m_userName; }
        }

        public SecureString Password
        {
            get { return m_password; }
        }

        public string Domain
        {
            get { return m_domain; }
        }
    }
}
