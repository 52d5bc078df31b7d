/*
 * Reports address resolution failures in one of two forms. It either lists addresses with no
 * matching user (RESOLVE_USER_NOT_FOUND) or one address that matched several user IDs
 * (RESOLVE_MULTIPLE_USERS_FOUND), and whether multipleUsers is null decides which Message text is
 * built. ToXML adds both arrays as comma-joined nodes, and the (XmlNode, SoapException)
 * constructor splits and trims them back, so the data survives a trip through a SOAP fault detail.
 */
using System.Xml;
using System.Text;
using System.Web.Services.Protocols;

namespace SelraNia.Common.Logging
{
    public class ResolveException : LogicException
    {
        private string[] unresolvedAddresses;
        private long[] multipleUsers;

        private const string XML_ELEM_ADDRESSES = "Addresses";
        private const string XML_ELEM_USER_IDS = "UserIDs";

        public ResolveException(string[] unresolvedAddresses)
            : this(unresolvedAddresses, ServerErrorCodes.RESOLVE_USER_NOT_FOUND)
        {
        }

        public ResolveException(string unresolvedAddress, long[] multipleUsers)
            : this(new string[] { unresolvedAddress }, ServerErrorCodes.RESOLVE_MULTIPLE_USERS_FOUND)
        {
            this.multipleUsers = multipleUsers;
        }

        /// <summary>
        /// Passes an empty base message because the Message override builds the text from the
        /// arrays.
        /// </summary>
        private ResolveException(string[] unresolvedAddresses, ServerErrorCodes errorCode)
            : base(string.Empty, errorCode)
        {
            this.unresolvedAddresses = unresolvedAddresses;
        }

        public string[] UnresolvedAddresses
        {
            get { return this.unresolvedAddresses; }
            set { this.unresolvedAddresses = value; }
        }

        public long[] MultipleUsers
        {
            get { return this.multipleUsers; }
            set { this.multipleUsers = value; }
        }

        public override string Message
        {
            get
            {
                if (this.multipleUsers == null)
                {
                    StringBuilder unresolvedAddresses = new StringBuilder("The following users do not exist in SelraNia: ");
                    // With {"u1", "u2"} the loop yields "...SelraNia: u1, u2, ", and cutting the
                    // final two characters gives "The following users do not exist in SelraNia:
                    // u1, u2".
                    for (int x = 0; x < this.unresolvedAddresses.Length; x++)
                    {
                        unresolvedAddresses.Append(this.unresolvedAddresses[x] + ", ");
                    }
                    // remove the last ','
                    unresolvedAddresses.Length = unresolvedAddresses.Length - 2;
                    return unresolvedAddresses.ToString();
                }
                else
                {
                    // Only the first address is reported; the constructor taking multipleUsers
                    // always builds a one-element array.
                    return string.Format("Resolution of the address '{0}' returned multiple users", this.unresolvedAddresses[0]);
                }

            }
        }

        protected override System.Xml.XmlDocument ToXML(out System.Xml.XmlNode mainNode)
        {
            XmlDocument doc = base.ToXML(out mainNode);
            // Arrays are joined with commas. A null or empty array adds no node, and the
            // rebuilding constructor then leaves that field null.
            addNode(doc, mainNode, XML_ELEM_ADDRESSES, this.unresolvedAddresses);
            addNode(doc, mainNode, XML_ELEM_USER_IDS, this.multipleUsers);
            return doc;
        }

        public ResolveException(XmlNode mainNode, SoapException soapException)
            : base(mainNode, soapException)
        {
            this.unresolvedAddresses = getNodeValues(mainNode, XML_ELEM_ADDRESSES, true);
            string[] usersAsString = getNodeValues(mainNode, XML_ELEM_USER_IDS, true);
            if (usersAsString != null && usersAsString.Length > 0)
            {
                multipleUsers = new long[usersAsString.Length];
                for (int x = 0; x < usersAsString.Length; x++)
                {
                    // Each trimmed ID is parsed with long.Parse, so "5, 9" in the UserIDs node
                    // becomes {5, 9}.
                    this.multipleUsers[x] = long.Parse(usersAsString[x]);
                }
            }
        }
    }
}
