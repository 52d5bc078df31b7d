/*
 * Groups the identifiers, subject, document and user IDs, type, timestamp, actions, version and
 * numeric type value of one mail item into a single object of public mutable fields, stored
 * exactly as passed with no checks, so null strings or a null version are kept as given.
 */
using System;
using SelraNia.Common.Types;

namespace SelraNia.Office.OutlookAddIn.Managers
{
    class MailItemProperties
    {
        /// <summary>
        /// The parameter order here differs from the field declaration order (PARENTENTRYID and
        /// STOREID come third and fourth), so positional callers must follow this signature.
        /// </summary>
        public MailItemProperties(string ENTRYID, string SUBJECT, string PARENTENTRYID, string STOREID, long DocID, long UserID, ABMailType TYPE, int TIMESTAMP, ABActions ACTIONS, Version ABVERSION, double TYPEVALUE)
        {
            this.ENTRYID = ENTRYID;
            this.SUBJECT = SUBJECT;
            this.DocID = DocID;
            this.UserID = UserID;
            this.TYPE = TYPE;
            this.TIMESTAMP = TIMESTAMP;
            this.ACTIONS = ACTIONS;
            this.ABVERSION = ABVERSION;
            this.STOREID = STOREID;
            this.PARENTENTRYID = PARENTENTRYID;
            this.TYPEVALUE = TYPEVALUE;
        }

        public string ENTRYID;
        public string PARENTENTRYID;
        public string STOREID;
        public string SUBJECT;
        public long DocID;
        public long UserID;
        public ABMailType TYPE;
        public int TIMESTAMP;
        public ABActions ACTIONS;
        public Version ABVERSION;
        public double TYPEVALUE;
    }
}
