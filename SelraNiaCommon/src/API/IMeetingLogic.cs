/*
 * Extends the document contract with meetings: create, edit, duplicate and delete, attendee lists
 * split into participants, absents and Cc, and a document path that attaches files, checks publish
 * permission and publishes a client data set with a file. Aliases shorten the simple search and
 * Meeting namespaces.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Excel;
using SelraNia.Common.Types;
using ABQLSS = SelraNia.Common.ABQL.SimpleSearch;
using AsposeMeeting = SelraNia.Common.Meeting;
using System.Collections.Generic;

namespace SelraNia.Common.API
{
	public interface IMeetingLogic : IDocLogic
	{
		Doc CreateMeeting(MeetingDetails details);
        /// <summary>
        /// Returns the Doc and, through the out set, custom field IDs to check against calculated
        /// fields; docParentIDs defaults to null and handleCalculatedFields to true.
        /// </summary>
        Doc CreateMeeting(MeetingDetails details, CustomFieldStruct[] customFields, out HashSet<long> customFieldsToCheckAffectedCalcField, bool enforceRequiredFields = true, long[] docParentIDs = null, bool handleCalculatedFields = true);
        Doc SetMeetingDetails(long meetingID, MeetingDetails meetingDetails);
        /// <summary>
        /// The four SetMeetingDetails overloads differ by optional custom fields and the
        /// addActivityOnDescriptionChange switch.
        /// </summary>
        Doc SetMeetingDetails(long meetingID, MeetingDetails meetingDetails, bool addActivityOnDescriptionChange);
        Doc SetMeetingDetails(long meetingID, MeetingDetails meetingDetails, CustomFieldStruct[] customFields, bool addActivityOnDescriptionChange);
        Doc SetMeetingDetails(long meetingID, MeetingDetails meetingDetails, CustomFieldStruct[] customFields);
        /// <summary>
        /// Each copy flag picks one kind of content: attachments, open or draft tasks, published or
        /// draft decisions.
        /// </summary>
        Doc DuplicateMeeting(long meetingID, bool copyAttachment, bool copyOpenTasks, bool copyDraftTasks, bool copyPublishDecision, bool copyDraftDecision);
        List<Doc> DeleteMeeting(long[] meetingIDs);
        Doc AddParticipants(long meetingID, long[] participantRecipients);
		Doc RemoveParticipants(long meetingID, long[] participantRecipients);
		Doc AddAbsents(long meetingID, long[] absentRecipients);
		Doc RemoveAbsents(long meetingID, long[] absentRecipients);
		Doc AddCcRecipients(long meetingID, long[] ccRecipients);
		Doc RemoveCcRecipients(long meetingID, long[] ccRecipients);
        /// <summary>
        /// Takes all three attendee lists at once, while each Add/Remove pair changes one list.
        /// </summary>
        Doc UpdateUsers(long meetingID, long[] participants, long[] absents, long[] ccRecipients);
        void DetachFromDocument(string documentID, List<string> guids);
        void AddDocumentAttachment(string documentGuid, string fullFileName, bool isDocumentEmbeddedattachment, byte[] bytes);
        /// <summary>
        /// Checks permission by account, document GUID and template ID.
        /// </summary>
        AsposeMeeting.PublushPermissionsReturnData HasPermissionsToPublish(long accountID, string docGuid, long docTemplate);
        /// <summary>
        /// Takes the doc data set, string IDs of items already in the document, the file bytes and
        /// a send action, and returns a client data set.
        /// </summary>
        CDocDataSet PublishDocument(long accountID, CDocDataSet doc, List<string> currentDocumentItems, string fullFileName, bool isDocumentEmbeddedattachment, byte[] bytes, DocSendActionEnum sendAction);
        SelraNia.Common.Meeting.DocumentData GetAsposeDocFromFile(byte[] document);
        /// <summary>
        /// Takes a Doc and file bytes and returns a byte array.
        /// </summary>
        byte[] UpdateDocumentTimestamp(Doc doc, byte[] bytes);
    }
}
