/*
 * Declares file access for an outbox. It reads meetings from files, writes or removes any object
 * by file name, and raises FileAdded. Both cultures are settable, and the file extension is
 * read-only.
 */
using System;
using System.Globalization;
using SelraNia.Client.Common.Outbox;
using SelraNia.Common.Meeting;

namespace SelraNia.Client.Common.Interfaces
{
    public interface IOutboxFileSystemAccess
    {
        string OutboxFileExtension { get; }
        
        CultureInfo CurrentCulture { get; set; }
        CultureInfo CurrentUICulture { get; set; }
        
        PublishMeetingData ReadMeeting( string fileName);
        void Write(string fileName, object obj);
        void Remove(string fileName);

        event EventHandler<OutboxFileSystemAccessEventArgs> FileAdded;
    }
}
