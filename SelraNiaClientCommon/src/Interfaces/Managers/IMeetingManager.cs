/*
 * Declares meeting handling over the document-manager contract: publishing a meeting, moving
 * meeting bytes to pending, reading subject and folder from publish data, listing and recovering
 * pending meetings, and the template and path settings these use.
 */
using System.Collections.Generic;
using SelraNia.Common.Types;
using SelraNia.Common.Meeting;

namespace SelraNia.Client.Common.Interfaces.Managers
{
    public interface IMeetingManager :IDocumentManager
    {
        PublishMeetingReturnData PublishMeeting(PublishMeetingData publishMeetingData);
        string MoveMeetingToPending(byte[] meetingData);
        void ClearWSList();

        void Sleep(int millisecondsTimeout);
        string GetMeetingSubject(PublishMeetingData data);
        string GetMeetingFolder(PublishMeetingData data);

        Dictionary<string, string> WordTemplates { get; }
        string TempMeetingPath { get; }
        string PendingMeetingsPath { get;}
        List<PendingMeetingDetails> GetPendingMeetings();

        void ShowOpenPendingRecoveryDialog(long userID);
    }
}
