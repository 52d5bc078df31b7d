/*
 * Declares an outbox of meetings keyed by docID, with add, get and remove operations. Removal also
 * needs the document type, and OutboxItemAdded is raised for additions.
 */
using System;
using SelraNia.Common.Properties;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.Outbox;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Interfaces
{
    public interface IOutboxHandler
    {
        PublishMeetingData GetMeeting(long docID);
        void AddMeeting(long docID, PublishMeetingData publishMeetingData);
        void Remove(long docID, SelraNia.Common.Types.DocTypeEnum docType);

        event EventHandler<OutboxEventArgs> OutboxItemAdded;
    }
}
