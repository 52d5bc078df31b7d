using System;
using System.Net;
using System.Text.RegularExpressions;

using SelraNia.Common.Utilities;

namespace SelraNia.Common.Validation
{
    public class EmailValidator
    {
        /// <summary>
        /// Validates the syntax of an e-mail address
        /// </summary>
        /// <param name="email">The EmailAddress to validate</param>
        /// <returns>True if the email address is valid, false otherwise</returns>
        public static bool IsEmailValid(string email)
        {
            return IsEmailValid(email, true);
        }

        /// <summary>
        /// Validates an e-mail address based on its syntax, with an option to also check DNS records
        /// </summary>
        /// <param name="email">The EmailAddress to validate</param>
        /// <param name="syntaxOnly">If true, only validate the syntax of the email, 
        /// otherwise use DNS record look ups to also validate the domain</param>
        /// <returns>True if the email address is valid, false otherwise</returns>
        public static bool IsEmailValid(string email, bool syntaxOnly)
        {
            // Null or empty input is invalid before any syntax check.
            bool isValidEmail = !string.IsNullOrEmpty(email) && Utilities.Validation.IsEmailValid(email);

            if (isValidEmail && !syntaxOnly)
                isValidEmail &= IsDomainExists(email.Split('@')[1]);

            return isValidEmail;
        }

        /// <summary>
        /// Uses .Net's Dns class to resolve a domain and see if its valid
        /// </summary>
        /// <param name="domain">The domain to check: i.e. domain.ext</param>
        /// <returns>True if the domain resolves correctly, false otherwise</returns>
        public static bool IsDomainExists(string domain)
        {
            // A domain counts as existing only if it resolves to at least one address.
            return !String.IsNullOrEmpty(ResolveDomain(domain));
        }

        /// <summary>
        /// Resolve a domain to its A-record value
        /// </summary>
        /// <param name="domain">The host/domain to resolve</param>
        /// <returns>The A-record value, if found, null otherwise</returns>
        public static string ResolveDomain(string domain)
        {
            string hostIP = null;

            try
            {
                // Every failure, such as an unknown host or an empty address list, is swallowed
                // and returns null.
                hostIP = Dns.GetHostEntry(domain).AddressList[0].ToString();
            }
            catch
            {
            }

            return hostIP;
        }

        /// <summary>
        /// Replaces apostrophes for SQL.
        /// </summary>
        /// <param name="origStr"></param>
        public static string FixApostrophes(string origStr)
        {
            if (string.IsNullOrEmpty(origStr))
            {
                return origStr;
            }

            string retStr = string.Empty;
            // Each single quote is doubled, so O'Neil becomes O''Neil; null and empty input is
            // returned as it is.
            retStr = Regex.Replace(origStr, "[']", "''");
            return retStr;
        }
    }
}
