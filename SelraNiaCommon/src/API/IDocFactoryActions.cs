/*
 * Declares per-user lookups for a document factory: default task-owner permissions, templates,
 * reminder dates, user names and emails, and the selected folder path.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.API
{
	public interface IDocFactoryActions
	{
		bool DefaultTaskOwnerCanClose(long userID);
		bool DefaultTaskOwnerCanForward(long userID);
		CTemplateDataset GetTemplate(long userID, long templateID);
		bool DefaultTaskOwnerCanEditCC(long userID);
    	bool DefaultTaskOwnerCanReject(long userID);
    	string ResolveUserSilent(string email);
    	/// <summary>
    	/// Derives a reminder date for one user from a given date and a reminder type.
    	/// </summary>
    	DateTime GetDefaultReminderDate(long userID, DateTime dateTime, DefaultReminderType reminderType);
    	string SelectedSelraNiaFolderFullPath();
		string GetUserName(long userID);
		string GetUserEmail(long userID);
	}
}
