/*
 * Maps certain table columns to the enum that names their integer values, and converts between
 * those names and integers in both directions.
 */
namespace SelraNia.Common.ABQL
{
	using SelraNia.Common.Types;
	using System;
	using System.Collections;

	
	public class EnumFields
	{
		
		
		/// <summary>
		/// Keys are boxed DBTables column members. These compare equal only with the same enum type
		/// and value, so ABFolders.FolderID and ABDocs.DocID stay separate although both are first
		/// members.
		/// </summary>
		private static readonly Hashtable enumTypes;
		
		
		static EnumFields()
		{
			
				enumTypes = new Hashtable((20));
			
			
			enumTypes[DBTables.ABActivities.ActivityType] = typeof(ActivityTypeEnum);
			
			enumTypes[DBTables.ABAttachments.AttachType] = typeof(AttachmentTypeEnum);
			
			enumTypes[DBTables.ABDocPrincipals.UserStatus] = typeof(StatusEnum);
			
			enumTypes[DBTables.ABDocRights.AccessRight] = typeof(DocRightsEnum);
			
			enumTypes[DBTables.ABDocs.DocType] = typeof(DocTypeEnum);
			
			enumTypes[DBTables.ABDocs.Priority] = typeof(PriorityEnum);
		
			enumTypes[DBTables.ABUsers.UserType] = typeof(UserTypesEnum);

			enumTypes[DBTables.ABFolders.FolderID] = typeof(SystemFolders);
			enumTypes[DBTables.ABFolders.ParentFolderID] = typeof(SystemFolders);

		}
		
		public static bool IsEnumField(Object field)
		{
			return (enumTypes.ContainsKey(field));
		}

		/// <summary>
		/// Name matching ignores case. Check IsEnumField first: an unmapped field gives a null
		/// type, on which Enum.Parse throws.
		/// </summary>
		public static int GetValue(Object field, string name)
		{
			return (int)Enum.Parse((Type)(enumTypes[field]), name,true);
		}
		
		public static string GetName(Object field, int value)
		{
			return Enum.ToObject((Type)(enumTypes[field]), value).ToString();
		}
	}
}
