/*
 * Data contract for a user's email notification settings and address.
 */
using System.Runtime.Serialization;
using SelraNia.Common.Types;

namespace SelraNia.Common.Entities.Objects
{
    [DataContract]
    public class NotificationOptions
    {
        public NotificationOptions() { }

        [DataMember]
        public int EmailNotificationOptions { get; set; }

        [DataMember]
        public int DocumentsEmailNotificationOptions { get; set; }

        /// <summary>
        /// Enum view over EmailNotificationOptions: the getter casts the stored int, and the
        /// private setter writes the int back, so the two members always hold the same value.
        /// </summary>
        [DataMember]
        public EmailNotificationOptionsEnum NotificationOptionsEnum
        {
            get{ return (EmailNotificationOptionsEnum)EmailNotificationOptions;}
            private set{ EmailNotificationOptions = (int)value;}
        }

        [DataMember]
        public string EmailAddress { get; set; }
    }
}
