using System;

namespace SelraNia.Common.ClientDataSets
{
    /// <summary>
    /// Reads the values the document forms show and check from a CDocDataSet's primary doc.
    /// </summary>
    public static class CDocDataSetFormatter
    {
        public static long GetID(CDocDataSet doc)
        {
            return doc.PrimaryDoc.DocID;
        }

        public static bool IsDocDraft(CDocDataSet doc)
        {
            return doc.IsDraft;
        }

        /// <summary>
        /// A draft can be saved when it may be published, a sent item when it may be edited.
        /// </summary>
        public static bool CanSaveDoc(CDocDataSet doc)
        {
            CDocDataSet.DocsRow row = doc.PrimaryDoc;
            if (doc.IsDraft)
            {
                return !row.IsNull(doc.Docs.CanPublishColumn) && row.CanPublish;
            }
            return !row.IsNull(doc.Docs.CanEditColumn) && row.CanEdit;
        }

        /// <summary>
        /// The subject, or an empty string.
        /// </summary>
        public static string GetTitle(CDocDataSet doc)
        {
            return doc.PrimaryDoc.IsSubjectNull() ? string.Empty : doc.PrimaryDoc.Subject;
        }

        /// <summary>
        /// The user's name, or an empty string when the user is not in the data set.
        /// </summary>
        public static string GetUserName(CDocDataSet doc, long userID)
        {
            CDocDataSet.UsersRow user = doc.Users.FindByPrincipalID(userID);
            return (user == null || user.IsPrincipalNameNull()) ? string.Empty : user.PrincipalName;
        }

        public static bool HasName(CDocDataSet doc)
        {
            return GetTitle(doc).Trim().Length > 0;
        }

        public static bool HasRecipient(CDocDataSet doc)
        {
            return doc.GetTOUsersRows() != null;
        }

        public static bool HasParticipents(CDocDataSet doc)
        {
            return doc.GetParticipantsUsersRows() != null;
        }
    }
}
