/*
 * Fills a document dataset's primary row with the defaults every new document needs and works out
 * default reminder dates, asking an IDocFactoryActions instance for per-user settings and the
 * selected folder. A subclass overrides SetDocRow, makes sure a primary row exists, calls this
 * base version and then adds its own fields. SetReminders reads the DueDate that those steps set,
 * so it has to run after them. GenerateDocID makes negative candidate IDs and retries until none
 * clashes with a live row of the local table.
 */
using System;
using System.Text;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.API;
using SelraNia.Common.Config;

namespace SelraNia.Common.DocFactory
{
    public class BaseDocFactory
    {
        /// <summary>
        /// Backing field for DocFactoryActionsInterface. It stays null until the first get or an
        /// explicit set.
        /// </summary>
        protected IDocFactoryActions m_IDocFactoryActions;
        /// <summary>
        /// Lazily takes the global actions object on first read. A test or a caller can inject
        /// another one through the setter, and setting null makes the next read fetch the global
        /// one again.
        /// </summary>
        public IDocFactoryActions DocFactoryActionsInterface
        {
            get
            {
                if (m_IDocFactoryActions == null)
                {
                    m_IDocFactoryActions = GlobalSettings.Logic.DocFactoryActions;
                }
                return m_IDocFactoryActions;
            }
            set
            {
                m_IDocFactoryActions = value;
            }
        }

		/// <summary>
		/// Needs dsDoc to already hold a primary row, because it writes only to dsDoc.PrimaryDoc
		/// and never creates a row. The userID argument is not read here.
		/// </summary>
		protected virtual CDocDataSet.DocsRow SetDocRow(long userID, CDocDataSet dsDoc, CTemplateDataset template, DocTypeEnum docType)
        {
            if (dsDoc == null)
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);

            // A null template is allowed and means "no template". A template dataset with zero
            // Template rows is rejected here, because later steps read Template[0].
            if (template != null && template.Template.Count == 0)
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_TEMPLATE);
            
            CDocDataSet.DocsRow dr = dsDoc.PrimaryDoc;
            
			// Only Task and Meeting documents are forced to the Read status. Every other type
			// keeps whatever Status the row already had.
			switch (docType)
			{
				case DocTypeEnum.Task:
					dsDoc.PrimaryDoc.Status = (int)StatusEnum.Read;
					break;
				case DocTypeEnum.Meeting:
					dsDoc.PrimaryDoc.Status = (int)StatusEnum.Read;
					break;
				default:
					break;
			}

			dr.DocType = (int)docType;
			// Avoid having to look on the server to assign a reference number
			dr.Reference = Guid.NewGuid().ToString("N");

			// A new document starts with editing, publishing, activity, attachment, sub-item and
			// viewer rights switched on. Every state-changing action (freeze, reject, complete,
			// delete and so on) starts switched off.
			dr.CanEdit = true;
			dr.CanPublish = true;
            dr.CanAddActivity = true;
			dr.CanAddAttachment = true;
            dr.UserDelegatePrivacy = true;
			dr.CanAddSub = true;
			dr.CanAddViewers = true;

			dr.CanFreeze = false;
			dr.CanReject = false;
			dr.CanReopen = false;
			dr.CanRestore = false;
			dr.CanComplete = false;
			dr.CanDelete = false;
			dr.CanUnreject = false;
			dr.CanMoveToRecycle = false;
			dr.CanForward = false;

            dr.FolderID = FolderConstants.ROOT_FOLDER;
            // Uses the folder path of the current selection when there is one. Otherwise it falls
            // back to "ActionBox", the same text as Constants.SelraNiaDefaultFolder.
            if (DocFactoryActionsInterface.SelectedSelraNiaFolderFullPath() != null)
                dr.FolderName = DocFactoryActionsInterface.SelectedSelraNiaFolderFullPath();
            else
                dr.FolderName = "ActionBox";

			// Chained assignment, so both MailOptionKey and SendMailOptions get 1.
			dr.MailOptionKey = dr.SendMailOptions = 1;

			// With no template, the name is the localized resource string whose key is the enum
			// member name, for example "Task" for DocTypeEnum.Task, and the template ID is 0.
			if (template == null)
			{
				dr.CustomTemplateID = 0;
				dr.CustomTemplateName = SelraNia.Shared.Resources.Enums.DocTypeEnum.ResourceManager.GetString(docType.ToString());
			}
			else
			{
				dr.CustomTemplateID = template.Template[0].TemplateID;
				dr.CustomTemplateName = template.Template[0].Name; 
			}

            return dr;
        }

        /// <summary>
        /// Returns the same row it was given, after changing it in place. It throws for a user ID
        /// below 1 or a null row.
        /// </summary>
        protected CDocDataSet.DocsRow SetReminders(long userID, CDocDataSet.DocsRow docRow)
        {

            if (userID < 1)
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER);

            if (docRow == null)
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);

            // Reminders are computed only when the row has a due date. Otherwise both reminder
            // columns are left exactly as they were.
            if (docRow.BindableDueDateValue != null)
            {
                DateTime reminder = DocFactoryActionsInterface.GetDefaultReminderDate(userID, docRow.DueDate, DefaultReminderType.ReminderRecipientHours);
                // A DateTime.MinValue result means there is no default reminder, so the column is
                // set to null instead of being stored as a date.
                if (reminder == DateTime.MinValue)
                    docRow.SetUserReminderNull();
                else
                    docRow.UserReminder = reminder;

                // The second reminder belongs to the initiator and uses the self-task setting,
                // while the first one used the recipient setting.
                reminder = DocFactoryActionsInterface.GetDefaultReminderDate(userID, docRow.DueDate, DefaultReminderType.ReminderSelfTasksFromMeHours);
                if (reminder == DateTime.MinValue)
                    docRow.SetInitiatorReminderNull();
                else
                    docRow.InitiatorReminder = reminder;

            }

            return docRow;
        
        }

        /// <summary>
		/// Generates a unique doc ID.
		/// </summary>
		/// <param name="table">The local storage (i.e. DocsDataTable).</param>
		/// <returns></returns>
		public static long GenerateDocID(CDocDataSet.DocsDataTable table)
		{

			// Get a pseudo random seed from the number of ticks 
			// in the current time relative to the maximum integer value
			Random seeder = new Random(Convert.ToInt32(DateTime.Now.Ticks / Int32.MaxValue));

			// We use negative ids for local documents generated on the client
			// The number of milliseconds since Windows was started
			// We take the value to be negative local ids are always negative
			long idCandidate = Convert.ToInt64(
                (Math.Abs(Environment.TickCount) - seeder.Next(1, 10000)) * -1);

			// While we have a clash with an existing local id
			bool generatedID = false;
			// Worked example: with TickCount 50000 and Next returning 1234, the candidate is
			// -(50000 - 1234) = -48766. Next never returns 10000, so each try subtracts between 1
			// and 9999. On a clash, a fresh candidate is drawn from the same seeded generator.
			while (!generatedID)
			{
				bool clash = false;
				// See if we have a clash
				foreach (CDocDataSet.DocsRow r in table)
				{
					// We can exclude deleted rows
					if (r.RowState != System.Data.DataRowState.Deleted
                        && r.DocID == idCandidate)
						clash = true;
				}

				// If no clash we are done
				if (!clash)
					generatedID = true;
				else
                    idCandidate = Convert.ToInt64(
                        (Math.Abs(Environment.TickCount) - seeder.Next(1, 10000)) * -1);
			}
            return idCandidate;
		}

    }
}
