/*
 * Builds a LogicException with code MEETING_UNUPDATED_DOCS whose message places one line per
 * EntityNameDataSet row into the Errors.ErrorMeetingUnupdatedDocs format.
 */
using System.Text;
using SelraNia.Common.DataSets;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Logging
{
    public class MeetingUpdatedDocsException : LogicException
    {
        public MeetingUpdatedDocsException(EntityNameDataSet errorList)
            : base(CreateErrorMessage(errorList), ServerErrorCodes.MEETING_UNUPDATED_DOCS)
        {
        }

        private static string CreateErrorMessage(EntityNameDataSet errorList)
        {
            var message = new StringBuilder();
            foreach (EntityNameDataSet.ListRow item in errorList.List)
            {
                // Row ID 12 named Agenda gives the line "12 - Agenda".
                message.AppendLine(string.Format("{0} - {1}", item.EntityID, item.Name));
            }

            return string.Format(Errors.ErrorMeetingUnupdatedDocs, message.ToString());
        }
    }
}
