/*
 * Fixed numeric IDs for report fields; the first group runs from ID as 1 to FolderName as 27, and
 * a second group starts at 100.
 */
using System;
using SelraNia.Common.QueryBuilder;

namespace SelraNia.Common.ReportService
{
    public enum ReportFieldID
    {
        ID = 1,
        Type = 2,
        Subject = 3,
        Description = 4,
        From = 5,
        To = 6,
        CC = 7,
        Participants = 8,
        CreationDate = 9,
        StartDate = 10,
        CompletionDate = 11,
        OriginalDueDate = 12,
        DueDate = 13,
        MinutedBy = 14,
        Priority = 15,
        AppearsIn = 16,
        Reference = 17,
        Status = 18,
        StatusDate = 19,
        PublishedDate = 20,
        Modified = 21,
        LastParentDocument = 22,
        Distribution = 23,
        MeetingDate = 24,
        DecidedOn = 25,
        ScheduledTo = 26,
        FolderName = 27,

        /// <summary>
        /// Starts the second range at 100, so any value of 100 or more belongs to the group from
        /// Activities to UserStatus, which ends at 105.
        /// </summary>
        Activities = 100,
        UserActivities = 101,
        Attachments = 102,
        SubItems = 103,
        ParentItems = 104,
        UserStatus = 105
    }
}
