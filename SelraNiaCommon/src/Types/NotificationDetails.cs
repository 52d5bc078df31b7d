namespace SelraNia.Common.Types
{
    /// <summary>
    /// Notification record; ID, DocID and UserID are long identifiers.
    /// </summary>
    public struct NotificationDetails
    {
        /// <summary>
        /// Longuniqueidentifier
        /// </summary>
        public long ID;

        /// <summary>
        /// Longuniqueidentifier
        /// </summary>
        public long DocID;

        /// <summary>
        /// Longuniqueidentifier
        /// </summary>
        public long UserID;
	
        /// <summary>
        /// Account the notification belongs to.
        /// </summary>
        public long AccountID;
	
	    /// <summary>
	    /// SMTP or SMS
	    /// </summary>
        public NotificationTypeEnum NotificationType;

        /// <summary>
        /// DateTime when is created
        /// </summary>
        public System.DateTime LastUpdated;
	
        /// <summary>
        /// First activity covered by this notification.
        /// </summary>
        public long FirstActivityID;
	
	    /// <summary>
	    /// Type of message: New, Modify, Cancel, Reminder
	    /// </summary>
        public NotificationActionType MessageType;
	
	    /// <summary>
	    /// "ProcessID" from the SoapHeader
	    /// </summary>
        public string ProcessID;

        /// <summary>
        /// "IsTO" is not stores in database
        /// </summary>
        public bool isTo;

        /// <summary>
        /// The user who sent the notification.
        /// </summary>
        public long SenderID;
    }
}
