/*
 * Describes the database schema as enums. Each nested enum lists the column names of one table or
 * view, and Names lists the tables themselves. KeyWord reads these enums by reflection: it gathers
 * every member name of every nested enum except Names as a known column word, and it finds a
 * table's column enum by the text of a Names value. EnumFields uses single members as hash keys to
 * attach value enums to particular columns. Nothing here holds state; the member names are the
 * data, so renaming one changes which query words are recognized.
 */
namespace SelraNia.Common.ABQL
{
	using System;

	/// <summary>
	/// KeyWord's static constructor calls Enum.GetNames on every nested type other than Names, so
	/// adding a nested type that is not an enum would make that call throw.
	/// </summary>
	public class DBTables
	{
		public DBTables()
		{}

		/// <summary>
		/// EnumFields maps ActivityType to ActivityTypeEnum, so its integer values convert to and
		/// from that enum's names.
		/// </summary>
		public enum ABActivities
		{
			EntityID,
			ActivityID,
			ActivityType,
			CreatedBy,
			CreatedByDelegate,
			CreatedByJobTitle,
			CreatedOn,
			Description,
			ParamsXML,
			TStamp
		}

		/// <summary>
		/// EnumFields maps AttachType to AttachmentTypeEnum. This is the only table searched for
		/// columns under the Attachment keyword.
		/// </summary>
		public enum ABAttachments
		{
			DocID,
			AttachID,
			AttachedBy,
			AttachedByDelegate,
			AttachType,
			BinaryData,
			Name,
			Notes
		}

		public enum ABCustomFields
		{
			DocID,
			FieldID,
			PrincipalID,
			DateValue,
			FloatValue,
			IntValue,
			StringValue
		}

		public enum ABDecisions
		{
			DocID,
			DecidedBy,
			DecidedOn
		}

		public enum ABDocChildren
		{
			ChildID,
			ParentID,
			ParentSubject
		}

		/// <summary>
		/// EnumFields maps UserStatus to StatusEnum. Recipient lists this table first, so a shared
		/// column such as principalid resolves to ABDocPrincipals.PrincipalID rather than to the
		/// ABDocRights or ABPrincipals member.
		/// </summary>
		public enum ABDocPrincipals
		{
			DocID,
			PrincipalID,
			DeletionDate,
			FolderID,
			HideFromDelegates,
			IsDirty,
			NotifyClosed,
			NotifyClosedByOtherRecipient,
			NotifyModified,
			NotifyTypes,
			Reminder,
			ReminderSent,
			StatusDate,
			UserProperties,
			UserStatus,
			UserDeletionDate
		}

		public enum ABDocRelations
		{
			ChildID,
			Direct,
			HideFromAncestors,
			ParentID,
			Path
		}

		/// <summary>
		/// EnumFields maps this AccessRight to DocRightsEnum. The same-named members of the other
		/// rights tables are distinct keys there and stay unmapped.
		/// </summary>
		public enum ABDocRights
		{
			DocID,
			PrincipalID,
			AccessRight,
			SortIndex
		}

		public enum ABDocSettings
		{
			DocID,
			UserID,
			AccountID,
			IsDirty,
			Reminder,
			ReminderSent,
			NotifyModified,
			NotifyClosed,
			NotifyClosedByOtherRecipients,
			NotifyTypes,
			ScheduledTo
		}

		/// <summary>
		/// EnumFields maps DocType and Priority to DocTypeEnum and PriorityEnum. Doc, Ancestor,
		/// Descendant, Child and Parent all search ABDocs first, so a column it shares with later
		/// tables, such as DocID, resolves to this enum's member.
		/// </summary>
		public enum ABDocs
		{
			DocID,
			AttachmentCount,
			CreatedBy,
			CreatedByDelegate,
			CreatedOn,
			CustomTemplateID,
			DelegatePrivacy,
			DescriptionHtml,
			DescriptionText,
			DocType,
			Flags,
			FromUser,
			HideFromAncestors,
			HideFromParentRecipient,
			InitiatorReminder,
			InitiatorReminderSent,
			MailOptionKey,
			ModifiedBy,
			ModifiedOn,
			Priority,
			Properties,
			PublishedDate,
			Reference,
			Routed,
			StartDate,
			Status,
			Subject,
			TStamp
		}

		public enum ABEmails
		{
			Email,
			IsPrimary,
			PrincipalID
		}

		public enum ABFieldRights
		{
			FieldID,
			AccessRight,
			PrincipalID
		}

		public enum ABFields
		{
			FieldID,
			CreatedBy,
			CreatedOn,
			DataType,
			InheritsFrom,
			IsPrivate,
			LookupParentID,
			Name,
			OwnerID,
			Properties,
			TStamp,
			IsNumerator,
			IsReadOnly,
			Extra,
			Format
		}

		/// <summary>
		/// EnumFields maps both FolderID and ParentFolderID to SystemFolders. This is the only
		/// table searched under the Folder keyword.
		/// </summary>
		public enum ABFolders
		{
			FolderID,
			Name,
			ParentFolderID,
			PrincipalID,
			TStamp
		}

		public enum ABGroupMembers
		{
			GroupID,
			MemberID
		}

		public enum ABGroupMembersNested
		{
			GroupID,
			MemberID,
			Path
		}

		public enum ABLicense
		{
			Auto,
			License
		}

		public enum ABLookupValues
		{
			Enabled,
			ExternalSourceKey,
			FieldID,
			LookupID,
			LookupValue,
			LookupKey,
			OriginalValue,
			ParentLookupID,
			SortOrder,
			TStamp
		}

		public enum ABManagerEmployee
		{
			ManagerID,
			EmployeeID
		}

		public enum ABManagerEmployeeRelations
		{
			ManagerID,
			EmployeeID,
			IsDirect,
			Relation
		}

		public enum ABMeetings
		{
			DocID,
			Agenda,
			EndDate,
			MinutedBy,
			Scratchpad
		}

		public enum ABNextID
		{
			NextID
		}

		public enum ABNotifications
		{
			AccountID,
			DocID,
			FirstActivityID,
			ID,
			IsTo,
			LastUpdated,
			MessageType,
			NotificationType,
			ProcessID,
			SenderID,
			UserID
		}

		public enum ABPrincipalRights
		{
			PrincipalID,
			AccessRight,
			HideFromDelegates,
			NotifyAsCC,
			NotifyClosed,
			NotifyClosedByOtherRecipient,
			NotifyModified,
			NotifyNew,
			NotifyTypes,
			PrincipalIDWithRights
		}

		public enum ABPrincipals
		{
			PrincipalID,
			AddActivityOnMail,
			AllowChangeInheritFrom,
			AmPm,
			AutoRefresh,
			CanCreateDoc,
			CanInviteGuest,
			CanReceiveDoc,
			CopyFromParent,
			CreatedBy,
			CreatedOn,
			DatabaseID,
			DateFormat,
			DaysInRecycle,
			DefaultAccessRight,
			DefaultDelegatePrivacy,
			DefaultOptionFlags,
			HideFutureTasks,
			InheritsFrom,
			Interface,
			IsWorkSpace,
			LdapTStamp,
			MailFormat,
			NotifyAsCC,
			NotifyClosed,
			NotifyClosedByOtherRecipient,
			NotifyModified,
			NotifyNew,
			NotifyTypes,
			OwnerID,
			PrincipalName,
			PrincipalType,
			PrivateReminderTaskCreatedByMe,
			PrivateReminderTaskIRecieve,
			Properties,
			PublicReminderTaskCreatedByMe,
			ShowFolders,
			TimeLeadingZero,
			TStamp
		}

		public enum ABServerDetails
		{
			ServerID,
			ServerName
		}

		/// <summary>
		/// Gives this enum an XML namespace when an XmlSerializer writes one of its values as the
		/// root element.
		/// </summary>
		[System.Xml.Serialization.XmlRoot(Namespace="SelraNia.Common.ABQL.DBTables")]
		public enum ABSettings
		{
			SettingKey,
			SettingSection,
			SettingValue
		}

		public enum ABTasks
		{
			DocID,
			DueDate,
			OriginalDueDate
		}

		public enum ABTempNames
		{
			Person
		}

		public enum ABTemplateFavorite
		{
			PrincipalID,
			TemplateID
		}

		public enum ABTemplateFields
		{
			Enabled,
			FieldID,
			Required,
			SortIndex,
			TemplateID,
			Usage,
			IsKey,
			IsInfluencing
		}

		public enum ABTemplateRights
		{
			AccessRight,
			PrincipalID,
			TemplateID
		}

		public enum ABTemplates
		{
			TemplateID,
			CCRecipients,
			CreatedBy,
			CreatedOn,
			CreatorForm,
			Disabled,
			IsRightToLeft,
			Name,
			OwnerID,
			RecipientForm,
			ToRecipients,
			TStamp
		}

		public enum ABUserAuthentication
		{
			Email,
			ErrorCode,
			ErrorMessage,
			ExchangeEmail,
			JobTitle,
			LoginName,
			OwnerID,
			Status,
			UniqueID,
			UserName,
			UserType
		}

		public enum ABUserAuthenticationBak
		{
			Email,
			ErrorCode,
			ErrorMessage,
			ExchangeEmail,
			JobTitle,
			LoginName,
			OwnerID,
			Status,
			UniqueID,
			UserName,
			UserType
		}

		/// <summary>
		/// EnumFields maps UserType to UserTypesEnum. Creator and Recipient both search this table
		/// after a table that also has PrincipalID, so for them that column never resolves here.
		/// </summary>
		public enum ABUsers
		{
			PrincipalID,
			Department,
			IsPrivate,
			JobTitle,
			LdapID,
			UserType,
			IsVirtual
		}

		/// <summary>
		/// No KeyWord lists the lookup-table enums as supported tables, yet their member names,
		/// such as ActivityTypeDesc, still enter KeyWord's column set. Such a word therefore passes
		/// the column check and is then rejected by ParseChild as not supported.
		/// </summary>
		public enum LUActivities_ActivityType
		{
			ActivityType,
			ActivityTypeDesc
		}

		public enum LUAttachments_AttachType
		{
			AttachType,
			AttachTypeDesc
		}

		public enum LUDocRights_AccessRight
		{
			AccessRight,
			AccessRightDesc
		}

		public enum LUDocs_DocType
		{
			DocType,
			DocTypeDesc
		}

		public enum LUDocs_OptionFlags
		{
			OptionFlag,
			OptionFlagDesc
		}

		public enum LUDocs_Priority
		{
			Priority,
			PriorityDesc
		}

		public enum LUDocs_Status
		{
			Status,
			StatusDesc
		}

		public enum LUFieldRights_AccessRight
		{
			AccessRight,
			AccessRightDesc
		}

		public enum LUFields_DataType
		{
			DataType,
			DataTypeDesc
		}

		public enum LUPrincipalRights_AccessRight
		{
			AccessRight,
			AccessRightDesc
		}

		public enum LUPrincipals_NotificationOptions
		{
			NotificationOption,
			NotificationOptionDesc
		}

		public enum LUPrincipals_PrincipalType
		{
			PrincipalType,
			PrincipalTypeDesc
		}

		public enum LUTemplateFields_Usage
		{
			Usage,
			UsageDesc
		}

		public enum LUTemplateRights_AccessRight
		{
			AccessRight,
			AccessRightDesc
		}

		public enum LUUsers_UserType
		{
			UserType,
			UserTypeDesc
		}

		/// <summary>
		/// Names the tables and views that KeyWord.SupportedTables refers to. ParseChild turns a
		/// value into text and asks DBTables for the nested enum of that name, so a Names entry
		/// used as a supported table needs a nested enum spelled the same. This is the one nested
		/// type KeyWord skips when gathering column words.
		/// </summary>
		public enum Names
		{
			ABActivities,
			ABAttachments,
			ABCustomFields,
			ABDecisions,
			ABDocChildren,
			ABDocPrincipals,
			ABDocRelations,
			ABDocRights,
			ABDocs,
			ABDocSettings,
			ABEmails,
			ABFieldRights,
			ABFields,
			ABFolders,
			ABGroupMembers,
			ABGroupMembersNested,
			ABLicense,
			ABLookupValues,
			ABMeetings,
			ABNextID,
			ABNotifications,
			ABPrincipalRights,
			ABPrincipals,
			ABServerDetails,
			ABSettings,
			ABTasks,
			ABTemplateFavorite,
			ABTemplateFields,
			ABTemplateRights,
			ABTemplates,
			ABTempNames,
			ABUserAuthentication,
			ABUserAuthenticationBak,
			ABUsers,
			LUActivities_ActivityType,
			LUAttachments_AttachType,
			LUDocRights_AccessRight,
			LUDocs_DocType,
			LUDocs_OptionFlags,
			LUDocs_Priority,
			LUDocs_Status,
			LUFieldRights_AccessRight,
			LUFields_DataType,
			LUPrincipalRights_AccessRight,
			LUPrincipals_NotificationOptions,
			LUPrincipals_PrincipalType,
			LUTemplateFields_Usage,
			LUTemplateRights_AccessRight,
			LUUsers_UserType,
			TempTable,
			V_ImplicitDocRights,
			ABActivitiesInSelect,
			ABManagerEmployee,
			ABManagerEmployeeRelations,
			ABManagerAllEmployeeRelations,
			V_DelegateDocRights
		}

		public enum TempTable
		{
			FieldID,
			TemplateID
		}

		public enum V_DelegateDocRights
		{
			DocID,
			PrincipalID,
			AccessRight
		}

		public enum V_ImplicitDocRights
		{
			DocID,
			PrincipalID,
			AccessRight
		}
	}
}
