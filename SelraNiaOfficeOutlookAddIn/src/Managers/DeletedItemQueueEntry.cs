/*
 * Holds a user ID, a document ID and an integer timestamp as one serializable record, whose three
 * public properties are written as XML attributes rather than as child elements when an
 * XmlSerializer processes it.
 */
using System;
using System.Xml.Serialization;
using SelraNia.Client.API;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.Managers;

namespace SelraNia.Office.OutlookAddIn.Managers
{
    [Serializable]
    public class DeletedItemQueueEntry
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while it
        /// reads XML; the properties are then filled in through their setters.
        /// </summary>
        public DeletedItemQueueEntry(){}
        public DeletedItemQueueEntry(long userID, long docID, int timeStamp){
            this.userID = userID;
            this.docID = docID;
            this.timeStamp = timeStamp;
        }

        long userID;
        [XmlAttribute]
        public long UserID
        {
            get { return userID; }
            set { userID = value; }
        }
        long docID;
        [XmlAttribute]
        public long DocID
        {
            get { return docID; }
            set { docID = value; }
        }
        int timeStamp;
        [XmlAttribute]
        public int TimeStamp
        {
            get { return timeStamp; }
            set {timeStamp = value;}
        }
    }
}
