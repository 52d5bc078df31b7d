/*
 * Defines string constants that name report fields. Each value is its member name with a Report
 * prefix, except the last three, whose values equal their member names. The class holds nothing
 * but these constants.
 */
using System;

namespace SelraNia.Common.ReportService {
    public sealed class ReportFieldNames {
        public const String ID = "ReportID";
        public const String Type = "ReportType";
        public const String Subject = "ReportSubject";
        public const String Description = "ReportDescription";
        public const String From = "ReportFrom";
        public const String To = "ReportTo";
        public const String CC = "ReportCC";
        public const String Participants = "ReportParticipants";
        public const String CreationDate = "ReportCreationDate";
        public const String StartDate = "ReportStartDate";
        public const String CompletionDate = "ReportCompletionDate";
        public const String OriginalDueDate = "ReportOriginalDueDate";
        public const String DueDate = "ReportDueDate";
        public const String MinutedBy = "ReportMinutedBy";
        public const String Priority = "ReportPriority";
        public const String AppearsIn = "ReportAppearsIn";
        public const String Reference = "ReportReference";
        public const String Status = "ReportStatus";
        public const String StatusDate = "ReportStatusDate";
        public const String PublishedDate = "ReportPublishedDate";
        public const String Modified = "ReportModified";
        public const String LastParentDocument = "ReportLastParentDocument";
        public const String Distribution = "ReportDistribution";
        public const String MeetingDate = "ReportMeetingDate";
        public const String DecidedOn = "ReportDecidedOn";
        public const String Activities = "ReportActivities";
        public const String UserActivities = "ReportUserActivities";
        public const String Attachments = "ReportAttachments";
        public const String SubItems = "ReportSubItems";
        public const String ParentItems = "ReportParentItems";
        public const String UserStatus = "ReportUserStatus";
        public const String Folder = "ReportFolder";
        public const String ScheduledTo = "ReportScheduledTo";
        public const String ActualWorkDuration = "ReportActualWorkDuration";
        public const String UserActualWorkDuration = "ReportUserActualWorkDuration";
        public const String ItemStatus = "ReportItemStatus";
        public const String ReservedInfo = "ReservedInfo";
        public const String ReservedStatus = "ReservedStatus";
        public const String ReservedResponse = "ReservedResponse";
    }
}
