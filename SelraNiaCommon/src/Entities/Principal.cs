/*
 * Wraps one row of a principals DataTable, which holds either a user or a group, and exposes its
 * columns as typed properties that turn DBNull into fixed defaults. The constructor looks up every
 * DataColumn by name once, and the getters index the row through those handles. Many settings go
 * through GetInheritedValue, which follows the InheritsFrom chain through PrincipalCache until it
 * finds a non-null value or reaches a principal whose InheritsFrom is 0. AccessRights, Properties
 * and Emails are built on first read under a lock on the instance. Delegate notification settings
 * come from ABPrincipalRights rows in the same PrincipalDataSet, keyed on Entity.AccountID, the
 * delegate ID and FORWARD_TO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Net.Mail;
using System.Linq;
using System.Threading;
using SelraNia.Common.API;
using SelraNia.Common.DataSets;
using SelraNia.Common.Config;
using SelraNia.Common.Helpers;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;

namespace SelraNia.Common.Entities
{
	/// <summary>
	///  a security principal, a user or a group
	/// </summary>
	public class Principal : StandAlone
	{
        #region public statics
		/// <summary>
		/// Entity ID 0 is handled specially by PrincipalName and Emails, which read the system name
		/// and system email from settings instead of the row.
		/// </summary>
		public const long ZeroPrincipalID = 0;
		public const long NotifyOnlyPrincipalID = -1;
        /// <summary>
        /// Holds every StatusEnum value and is returned by StatusFilter whenever no filter is
        /// stored. Every such caller gets this same array instance, so writing into the returned
        /// array changes it for all principals.
        /// </summary>
        public static readonly StatusEnum[] ALL_TASK_FILTER_STATUSES = (StatusEnum[])Enum.GetValues(typeof(StatusEnum));


		#endregion public statics

        #region // Table Column Declarations //

        /// <summary>
        /// These column handles are filled once in the constructor so that each getter indexes the
        /// row by DataColumn rather than by name. The inherited getters also pass them to ancestor
        /// principals.
        /// </summary>
        private DataColumn colPrincipalType;
        private DataColumn colPrincipalName;
        private DataColumn colOwnerID;
        private DataColumn colInheritsFrom;
        private DataColumn colPrincipalProperties;

        private DataColumn colNotifyNew;
        private DataColumn colNotifyModified;
        private DataColumn colNotifyClosed;
        private DataColumn colNotifyClosedByOtherRecipient;
        private DataColumn colNotifyAsCC;
        private DataColumn colNotifyTypes;
        private DataColumn colCanInviteGuest;
        private DataColumn colAllowChangeInheritFrom;
        private DataColumn colIsWorkSpace;
        private DataColumn colCanReceiveDoc;
        private DataColumn colCanCreateDoc;

        private DataColumn colDefaultAccessRight;
        private DataColumn colAddActivityOnMail;
        private DataColumn colDateFormat;
        private DataColumn colAutoRefresh;
        private DataColumn colHideFutureTasks;
        private DataColumn colShowFolders;
        private DataColumn colDaysInRecycle;
        private DataColumn colCopyFromParent;
        private DataColumn colAmPm;
        private DataColumn colTimeLeadingZero;

        private DataColumn colPublicReminderTaskCreatedByMe;
        private DataColumn colPrivateReminderTaskCreatedByMe;
        private DataColumn colPrivateReminderTaskIRecieve;

        private DataColumn colInterface;
        private DataColumn colMailFormat;
        private DataColumn colLdapTStamp;

        private DataColumn colDefaultOptionFlags;
        private DataColumn colDefaultDelegatePrivacy;

        private DataColumn colDefaultTemplateTask;
        private DataColumn colDefaultTemplateMeeting;
        private DataColumn colDefaultTemplateDecision;

        private DataColumn colStatusFilter;
	    private DataColumn colRoleFilter;

        private DataColumn colLdapID;

        private DataColumn colSynchedAt;
        private DataColumn colLdapFailures;
        private DataColumn colWorkOffline;

        private DataColumn colExchangeAddress;
        private DataColumn colMailNickname;
        private DataColumn colMailboxURI;
        private DataColumn colUseHTMLEditor;
        private DataColumn colEmailNotificationOptions;
        private DataColumn colDocumentsEmailNotificationOptions;
        private DataColumn colNotificationEmailAddress; /// email denne bruger bliver underrettet på, fremfor primæremailadressen
        private DataColumn colAuthentication; /// den måde denne principal kan gennemgå

        private DataColumn colSignature;

        #endregion // Table Column Declarations //

        /// <summary>
        /// Created on first read of AccessRights and then kept for the life of this instance.
        /// </summary>
        private PrincipalRightCollection rights;
		/// <summary>
		/// Parsed from the Properties column on first read. SetProperty writes the whole collection
		/// back to that column as XML.
		/// </summary>
		private SettingsCollection properties;
        /// <summary>
        /// Cached on the first read of PrettyEmailAddress. It is never reset, so later changes to
        /// the name or the email rows are not reflected in it.
        /// </summary>
        private string prettyEmailAddress;
		/// <summary>
		/// Built once from the email child rows, with the primary address placed first.
		/// </summary>
		private string[] emails;
		/// <summary>
		/// Both ID arrays are filled on first read from the manager and employee child relations of
		/// the row.
		/// </summary>
		private long[] managerIDs;
		private long[] employeeIDs;

		#region Cache Mirror Constructors //
		/// <summary>
		/// The row's table must contain every column named below. DataColumnCollection returns null
		/// for an unknown name, so a missing column only fails later, when its getter indexes the
		/// row with a null handle.
		/// </summary>
		protected internal Principal(DataRow row) : base(row) 
		{
            DataColumnCollection c = row.Table.Columns;

            // mirrored fields
            this.colCreatedByField = c["CreatedBy"];
            this.colCreatedOnField = c["CreatedOn"];
            this.colTimestampField = c["TStamp"];
            this.colPrincipalType = c["PrincipalType"];
            this.colPrincipalName = c["PrincipalName"];
            this.colOwnerID = c["OwnerID"];
            this.colInheritsFrom = c["InheritsFrom"];
            this.colPrincipalProperties = c["Properties"];

            this.colNotifyNew = c["NotifyNew"];
            this.colNotifyModified = c["NotifyModified"];
            this.colNotifyClosed = c["NotifyClosed"];
            this.colNotifyClosedByOtherRecipient = c["NotifyClosedByOtherRecipient"];
            this.colNotifyAsCC = c["NotifyAsCC"];
            this.colNotifyTypes = c["NotifyTypes"];
            this.colCanInviteGuest = c["CanInviteGuest"];
            this.colAllowChangeInheritFrom = c["AllowChangeInheritFrom"];
            this.colIsWorkSpace = c["IsWorkSpace"];
            this.colCanReceiveDoc = c["CanReceiveDoc"];
            this.colCanCreateDoc = c["CanCreateDoc"];

            this.colDefaultAccessRight = c["DefaultAccessRight"];
            this.colAddActivityOnMail = c["AddActivityOnMail"];
            this.colDateFormat = c["DateFormat"];
            this.colAutoRefresh = c["AutoRefresh"];
            this.colHideFutureTasks = c["HideFutureTasks"];
            this.colShowFolders = c["ShowFolders"];
            this.colDaysInRecycle = c["DaysInRecycle"];
            this.colCopyFromParent = c["CopyFromParent"];
            this.colAmPm = c["AmPm"];
            this.colTimeLeadingZero = c["TimeLeadingZero"];

            this.colPublicReminderTaskCreatedByMe = c["PublicReminderTaskCreatedByMe"];
            this.colPrivateReminderTaskCreatedByMe = c["PrivateReminderTaskCreatedByMe"];
            this.colPrivateReminderTaskIRecieve = c["PrivateReminderTaskIRecieve"];

            this.colInterface = c["Interface"];
            this.colMailFormat = c["MailFormat"];
            this.colLdapTStamp = c["LdapTStamp"];

            this.colDefaultOptionFlags = c["DefaultOptionFlags"];
            this.colDefaultDelegatePrivacy = c["DefaultDelegatePrivacy"];

            this.colDefaultTemplateTask = c["DefaultTemplateTask"];
            this.colDefaultTemplateDecision = c["DefaultTemplateDecision"];
            this.colDefaultTemplateMeeting = c["DefaultTemplateMeeting"];

            this.colStatusFilter = c["StatusFilter"];
            this.colRoleFilter = c["RoleFilter"];

            this.colLdapID = c["LdapID"];
            this.colSynchedAt = c["SynchedAt"];
            this.colLdapFailures = c["LdapFailures"];
            this.colWorkOffline = c["WorkOffline"];

            this.colExchangeAddress = c["ExchangeAddress"];
            this.colMailNickname = c["MailNickname"];
            this.colMailboxURI = c["MailboxURI"];

            this.colUseHTMLEditor = c["UseHTMLEditor"];
            this.colEmailNotificationOptions = c["EmailNotificationOptions"];
            this.colDocumentsEmailNotificationOptions = c["DocumentsEmailNotificationOptions"];
            this.colNotificationEmailAddress = c["NotificationEmailAddress"];
            this.colAuthentication = c["Authentication"];
            this.colSignature = c["Signature"];
        }
		#endregion Cache Mirror Constructors

		/// <summary>
		/// A null column reads as PrincipalTypeEnum.NONE, and IsGroup then returns false.
		/// </summary>
		public PrincipalTypeEnum PrincipalType
        {
            [DebuggerNonUserCode]
            get { return row[this.colPrincipalType] != DBNull.Value ? (PrincipalTypeEnum)row[colPrincipalType] : PrincipalTypeEnum.NONE; }
            [DebuggerNonUserCode]
            set { row[colPrincipalType] = value; }
		}

		/// <summary>
		/// For EntityID 0 the stored name is ignored and the system name from settings is returned.
		/// Any other principal returns the column, or null when the column is null.
		/// </summary>
		public string PrincipalName
        {
            [DebuggerNonUserCode]
            get
            {
                if (EntityID != 0)
                {
                    return row[colPrincipalName] != DBNull.Value ? (string)row[colPrincipalName] : null;
                }
                return GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.SystemName);
            }
            [DebuggerNonUserCode]
            set { row[colPrincipalName] = value; }
		}

        /// <summary>
        /// Always equal to PrincipalName, so it also yields the system name for entity 0.
        /// </summary>
        public string PrincipalFullName
        {
            [DebuggerNonUserCode]
            get { return PrincipalName; }
		}
		/// <summary>
		/// Read as 0 when the column is null. HasRight climbs to this owner to look for an
		/// administrator right.
		/// </summary>
		public long Owner
        {
            [DebuggerNonUserCode]
            get { return row[colOwnerID] != DBNull.Value ? (long)row[colOwnerID] : 0; }
            [DebuggerNonUserCode]
            set { row[colOwnerID] = value; }
		}
		/// <summary>
		/// A value of 0 ends the chain walked by GetInheritedValue and GetInheritedProperty. Any
		/// other value must be an ID that PrincipalCache can resolve.
		/// </summary>
		public long InheritsFrom
        {
            [DebuggerNonUserCode]
            get { return row[colInheritsFrom] != DBNull.Value ? (long)row[colInheritsFrom] : 0; }
            [DebuggerNonUserCode]
            set { row[colInheritsFrom] = value; }
		}

		/// <summary>
		/// Double-checked locking on this: the outer test avoids taking the lock once the
		/// collection exists, and the inner test stops two threads from both creating it.
		/// </summary>
		public PrincipalRightCollection AccessRights
        {
            [DebuggerNonUserCode]
            get
            {
                if (rights == null)
                {
                    lock (this)
                    {
                        if (rights == null)
                        {
                            rights = new PrincipalRightCollection(this);
                        }
                    }
                }
                return rights;
            }
		}

		/// <summary>
		/// A null or empty Properties column gives an empty collection. Anything else is handed to
		/// SettingsCollection to parse, using the same double-checked lock as AccessRights.
		/// </summary>
		public SettingsCollection Properties
        {
            [DebuggerNonUserCode]
            get
			{
				if (properties == null)
				{
					lock (this)
					{
						if (properties == null)
						{
							object obj = row[colPrincipalProperties];
							if (obj != DBNull.Value && !obj.ToString().Equals(string.Empty))
							{
								properties = new SettingsCollection((string)obj);
							}
							else
							{
								properties = new SettingsCollection();
							}
						}
					}
				}
				return properties;
			}
		}

		/// <summary>
		/// Not cached: each read queries PrincipalLogic for folder data and maps it through
		/// FolderCache, so it returns a new list every time.
		/// </summary>
		public List<Folder> Folders
        {
            [DebuggerNonUserCode]
            get
			{
				var data = GlobalSettings.Logic.PrincipalLogic.GetFolders(EntityID);
				return FolderCache.GetFolders(data);
			}
		}

        /// <summary>
        /// Like Folders, this queries UserLogic on every read and resolves the result through
        /// PrincipalCache.
        /// </summary>
        public List<Principal> Delegates
        {
            [DebuggerNonUserCode]
            get
            {
                var ds = GlobalSettings.Logic.UserLogic.GetDelegates(EntityID);
                return PrincipalCache.GetPrincipals(ds);
            }
        }

		// this one is public to ease the printing on screen
        public string[] Emails
        {
            [DebuggerNonUserCode]
            get
			{
				// Built once under the lock. For entity 0 the array holds only the system email
				// from settings, and the child email rows are not read.
				if (emails == null)
				{
					lock (this)
					{
						if (emails == null)
						{
							List<string> mailbox = new List<string>();
							if (EntityID == 0)
							{
								mailbox.Add(GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.SystemEmail));
							}
							else
							{
								// Primary rows are inserted at the front and the rest are
								// appended. For rows a (not primary), b (primary), c (not primary)
								// the result is [b, a, c]. If several rows are flagged primary,
								// the last one read ends up first.
								foreach (DataRow r in row.GetChildRows(row.Table.ChildRelations["ABPrincipalsABEmails"]))
								{
									if (r["IsPrimary"] != DBNull.Value && (bool)r["IsPrimary"])
									{
										mailbox.Insert(0, (string)r["Email"]);								
									}
									else
									{
										mailbox.Add((string)r["Email"]);
									}
								}
							}
							emails = mailbox.ToArray();						
						}
					}
				}
				return emails;
			}
		}

		/// <summary>
		/// Returns null when the principal has no email rows.
		/// </summary>
		public string EmailPrimary
        {
            [DebuggerNonUserCode]
            get {return Emails.Length > 0 ? Emails[0] : null;}
		}

		/// <summary>
		/// The formatted address is built once. If CreatePrettyEmailAddress throws, for example
		/// because MailAddress rejects the address or it is null, the raw primary email is used
		/// instead. A null result is not cached, so the next read tries again.
		/// </summary>
		public string PrettyEmailAddress
		{
            [DebuggerNonUserCode]
            get
			{
				if (prettyEmailAddress == null)
				{
                    try
                    {
                        prettyEmailAddress = CreatePrettyEmailAddress(EmailPrimary, PrincipalName);
                    }
                    catch
                    {
                        prettyEmailAddress = EmailPrimary;
                    }
				}
				return prettyEmailAddress;
			}
		}			
		
		#region // Getter Accessors for inheritable properties

        /// <summary>
        /// Each inheritable getter returns the row's own value, else the nearest ancestor's value
        /// along InheritsFrom, else the default given here. For example, NotifyNew is true when no
        /// principal in the chain stores it.
        /// </summary>
        public bool NotifyNew
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("NotifyNew", colNotifyNew, true); }
        }
        public bool NotifyModified
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("NotifyModified", colNotifyModified, true); }
        }
        public bool NotifyClosed
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("NotifyClosed", colNotifyClosed, true); }
        }
        public bool NotifyClosedByOtherRecipient
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("NotifyClosedByOtherRecipient", colNotifyClosedByOtherRecipient, false); }
        }
        public bool NotifyAsCC
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("NotifyAsCC", colNotifyAsCC, false); }
        }
        /// <summary>
        /// Appending string.Empty turns the resolved object into a string. When nothing in the
        /// chain is set, the result is the name of NotificationTypeEnum.SMTP.
        /// </summary>
        public string NotifyTypes
        {
            [DebuggerNonUserCode]
            get { return GetInheritedValue("NotifyTypes", colNotifyTypes, NotificationTypeEnum.SMTP.ToString()) + string.Empty; }
        }
        
        public bool CanInviteGuest
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("CanInviteGuest", colCanInviteGuest, false); }
        }

        public bool AllowChangeInheritFrom
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("AllowChangeInheritFrom", colAllowChangeInheritFrom, false); }
        }

        public bool IsWorkSpace
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("IsWorkSpace", colIsWorkSpace, false); }
        }

        /// <summary>
        /// Passes the column's own name as the property name instead of a literal, but resolves
        /// through the chain in the same way as the getters above.
        /// </summary>
        public OptionsFlags DefaultTaskOptions
        {
            [DebuggerNonUserCode]
            get { return (OptionsFlags)GetInheritedValue(colDefaultOptionFlags.ColumnName, colDefaultOptionFlags, OptionsFlags.NONE); }
        }

        /// <summary>
        /// This value is not inherited. When Entity.UserID is 0, when it equals Entity.AccountID,
        /// or when this principal is not the Entity.AccountID principal, the own column is read,
        /// with null giving NONE. Otherwise the right that this account grants to Entity.UserID
        /// decides: HideFromDelegates gives HIDE_FROM_RECIPIENTS_DELEGATES, and a missing right
        /// gives NONE.
        /// </summary>
        public DelegatePrivacyFlags DefaultDelegatePrivacy
        {
            get
            {
                if (Entity.UserID == 0 || Entity.UserID == Entity.AccountID || EntityID != Entity.AccountID)
                {
                    return row.IsNull(colDefaultDelegatePrivacy) ?
                        DelegatePrivacyFlags.NONE : (DelegatePrivacyFlags)row[colDefaultDelegatePrivacy];
                }

                PrincipalRight r = GetRightData(Entity.UserID);
                return r != null && r.HideFromDelegates ?
                    DelegatePrivacyFlags.HIDE_FROM_RECIPIENTS_DELEGATES : DelegatePrivacyFlags.NONE;
            }
        }
        
        /// <summary>
        /// Requires IsWorkSpace, which is inherited, and this row's own flag, which is not
        /// inherited. An ancestor cannot grant document reception; a null own column gives false.
        /// </summary>
        public bool CanReceiveDoc
        {
            [DebuggerNonUserCode]
            get { return IsWorkSpace && row[colCanReceiveDoc] != DBNull.Value && (bool)row[colCanReceiveDoc]; }
        }
        public bool CanCreateDoc
        {
            [DebuggerNonUserCode]
            get { return IsWorkSpace && row[colCanCreateDoc] != DBNull.Value && (bool)row[colCanCreateDoc]; }
        }

        /// <summary>
        /// Falls back to VIEWER only when neither this row nor any ancestor stores a value.
        /// </summary>
        public UserAccessRightsEnum DefaultAccessRight
        {
            [DebuggerNonUserCode]
            get { return (UserAccessRightsEnum)GetInheritedValue("DefaultAccessRight", colDefaultAccessRight, UserAccessRightsEnum.VIEWER); }
        }

        public bool AddActivityOnMail
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("AddActivityOnMail", colAddActivityOnMail, true); }
        }

        /// <summary>
        /// When no principal in the chain stores a format, the short date pattern of the current
        /// thread's UI culture is used, so the result can differ from thread to thread.
        /// </summary>
        public string DateFormat
        {
            [DebuggerNonUserCode]
            get
            {
                object val = GetInheritedValue("DateFormat", colDateFormat, null);
                return val != null ? val.ToString() : Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern;
            }
        }

        public int AutoRefresh
        {
            [DebuggerNonUserCode]
            get { return (int)GetInheritedValue("AutoRefresh", colAutoRefresh, 0); }
        }

		/// <summary>
		/// The default of 7 applies only when the whole InheritsFrom chain leaves this column null.
		/// DaysInRecycle below behaves the same way with 30.
		/// </summary>
		public int HideFutureTasks
        {
            [DebuggerNonUserCode]
            get { return (int)GetInheritedValue("HideFutureTasks", colHideFutureTasks, 7); }
        }

        public bool ShowFolders
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("ShowFolders", colShowFolders, true); }
        }

        public int DaysInRecycle
        {
            [DebuggerNonUserCode]
            get { return (int)GetInheritedValue("DaysInRecycle", colDaysInRecycle, 30); }
        }

        public bool CopyFromParent
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("CopyFromParent", colCopyFromParent, true); }
        }

        public bool AmPm
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("AmPm", colAmPm, false); }
        }

        public bool TimeLeadingZero
        {
            [DebuggerNonUserCode]
            get { return (bool)GetInheritedValue("TimeLeadingZero", colTimeLeadingZero, false); }
        }

        public int PublicReminderTaskCreatedByMe
        {
            [DebuggerNonUserCode]
            get { return (int)GetInheritedValue("PublicReminderTaskCreatedByMe", colPublicReminderTaskCreatedByMe, 0); }
        }

        public int PrivateReminderTaskCreatedByMe
        {
            [DebuggerNonUserCode]
            get { return (int)GetInheritedValue("PrivateReminderTaskCreatedByMe", colPrivateReminderTaskCreatedByMe, 0); }
        }

        public int PrivateReminderTaskIRecieve
        {
            [DebuggerNonUserCode]
            get { return (int)GetInheritedValue("PrivateReminderTaskIRecieve", colPrivateReminderTaskIRecieve, 0); }
        }

        /// <summary>
        /// Returns null, not an empty string, when no principal in the chain sets an interface.
        /// </summary>
        public string Interface
        {
            [DebuggerNonUserCode]
            get
            {
                object val = GetInheritedValue("Interface", colInterface, null);
                return val != null ? val.ToString() : null;
            }
        }
     
        /// <summary>
        /// A stored value is turned into text with its own ToString, while the fallback gives the
        /// member name of MailFormatEnum.HTML.
        /// </summary>
        public string MailFormat
        {
            [DebuggerNonUserCode]
            get { return GetInheritedValue("MailFormat", colMailFormat, MailFormatEnum.HTML).ToString(); }
        }

        public int LdapTStamp
        {
            [DebuggerNonUserCode]
            get { return row[colLdapTStamp] != DBNull.Value ? (int)row[colLdapTStamp] : 0; }
            [DebuggerNonUserCode]
            set { row[colLdapTStamp] = value; }
        }
        public string LdapID
        {
            [DebuggerNonUserCode]
            get { return row[colLdapID] != DBNull.Value ? (string)row[colLdapID] : null; }
        }

        /// <summary>
        /// The three default template getters read only this row, with no inheritance, and treat
        /// null as 0.
        /// </summary>
        public long DefaultTemplateTask
		{
            [DebuggerNonUserCode]
            get { return row.IsNull(colDefaultTemplateTask) ? 0 : (long)row[colDefaultTemplateTask]; }
		}
        public long DefaultTemplateDecision
        {
            [DebuggerNonUserCode]
            get { return row.IsNull(colDefaultTemplateDecision) ? 0 : (long)row[colDefaultTemplateDecision]; }
        }
        public long DefaultTemplateMeeting
        {
            [DebuggerNonUserCode]
            get { return row.IsNull(colDefaultTemplateMeeting) ? 0 : (long)row[colDefaultTemplateMeeting]; }
        }

        /// <summary>
        /// The stored text is split on commas and tabs, empty pieces are dropped, and each piece is
        /// parsed with Enum.Parse, which throws on an unknown name. "A,,B" yields two entries. A
        /// null or empty column returns ALL_TASK_FILTER_STATUSES, but a string of separators alone
        /// yields an empty array.
        /// </summary>
        public StatusEnum[] StatusFilter
        {
            [DebuggerNonUserCode]
            get
            {
                string val = row.IsNull(colStatusFilter) ? string.Empty : (string)row[colStatusFilter];
                if (val.Equals(string.Empty)) return ALL_TASK_FILTER_STATUSES;
                
                string[] strVals = val.Split(new[] {',', '\t'}, StringSplitOptions.RemoveEmptyEntries);

                StatusEnum[] statusFilter = new StatusEnum[strVals.Length];
                for (int i = 0; i < strVals.Length; i++)
                {
                    statusFilter[i] = (StatusEnum)Enum.Parse(typeof(StatusEnum), strVals[i]);
                }
                
                return statusFilter;
            }
        }

        /// <summary>
        /// A null column means RoleFlags.ALL, so no role filtering is applied.
        /// </summary>
        public RoleFlags RoleFilter
        {
            [DebuggerNonUserCode]
            get { return row.IsNull(colRoleFilter) ? RoleFlags.ALL : (RoleFlags)row[colRoleFilter]; }
        }

        /// <summary>
        /// A null column maps to Entity.NULL_DATE rather than DateTime.MinValue.
        /// </summary>
        public DateTime SynchedAt
        {
            [DebuggerNonUserCode]
            get { return row.IsNull(colSynchedAt) ? Entity.NULL_DATE : (DateTime)row[colSynchedAt]; }
        }

        public int LdapFailures
        {
            [DebuggerNonUserCode]
            get { return row.IsNull(colLdapFailures) ? 0 : (int)row[colLdapFailures]; }
        }

        public bool WorkOffline
        {
            [DebuggerNonUserCode]
            get { return row.IsNull(colWorkOffline) ? false : (bool)row[colWorkOffline]; }
        }

        /// <summary>
        /// These Exchange-related strings return string.Empty, never null, when the column is null.
        /// </summary>
        public string ExchangeAddress
        {
            [DebuggerNonUserCode]
            get { return !row.IsNull(colExchangeAddress) ? (string) row[colExchangeAddress] : string.Empty; }
        }

        public string MailNickname
        {
            [DebuggerNonUserCode]
            get { return !row.IsNull(colMailNickname) ? (string)row[colMailNickname] : string.Empty; }
        }

        public string MailboxURI
        {
            [DebuggerNonUserCode]
            get { return !row.IsNull(colMailboxURI) ? (string)row[colMailboxURI] : string.Empty; }
        }
        public bool UseHTMLEditor
        {
            [DebuggerNonUserCode]
            get { return !row.IsNull(colUseHTMLEditor) ? (bool)row[colUseHTMLEditor] : false; }
        }
        public EmailNotificationOptionsEnum EmailNotificationOptions
        {
            [DebuggerNonUserCode]
            get { return !row.IsNull(colEmailNotificationOptions) ? (EmailNotificationOptionsEnum)row[colEmailNotificationOptions] : EmailNotificationOptionsEnum.None; }
        }

        public EmailNotificationOptionsEnum DocumentsEmailNotificationOptions
        {
            [DebuggerNonUserCode]
            get { return !row.IsNull(colDocumentsEmailNotificationOptions) ? (EmailNotificationOptionsEnum)row[colDocumentsEmailNotificationOptions] : EmailNotificationOptionsEnum.None; }
        }

        /// <summary>
        /// Reads the forwarding right that Entity.AccountID grants to Entity.UserID, so the result
        /// does not depend on which principal this instance wraps.
        /// </summary>
        public EmailNotificationOptionsEnum DelegateEmailNotificationOptions
        {
            [DebuggerNonUserCode]
            get { return GetDelegateEmailNotificationOptions(Entity.UserID); }
        }

        public EmailNotificationOptionsEnum DelegateDocumentsEmailNotificationOptions
        {
            [DebuggerNonUserCode]
            get { return GetDelegateDocumentsEmailNotificationOptions(Entity.UserID); }
        }

        /// <summary>
        /// This is the row's own column. The per-delegate address comes from the rights row
        /// instead, through DelegateNotificationEmailAddress.
        /// </summary>
        public string NotificationEmailAddress
        {
            [DebuggerNonUserCode]
            get { return !row.IsNull(colNotificationEmailAddress) ? (string)row[colNotificationEmailAddress] : string.Empty; }
        }

        public string DelegateNotificationEmailAddress
        {
            [DebuggerNonUserCode]
            get { return GetDelegateNotificationEmailAddress(Entity.UserID); }
        }

        /// <summary>
        /// A null column is treated as AuthenticationType.NT.
        /// </summary>
        public AuthenticationType Authentication
        {
            [DebuggerNonUserCode]
            get { return !row.IsNull(colAuthentication) ? (AuthenticationType)row[colAuthentication] : AuthenticationType.NT; }
        }
        
        public string Signature
        {
            [DebuggerNonUserCode]
            get { return !row.IsNull(colSignature) ? (string)row[colSignature] : string.Empty; }
        }

        /// <summary>
        /// Not cached: each read calls PrincipalLogic with this principal's ID.
        /// </summary>
        public bool CanImpersonate
        {
            [DebuggerNonUserCode]
            get
            {
                // CAREFUL: if doing additional logic here, then remember to change Entity.CanImpersonate()
                return GlobalSettings.Logic.PrincipalLogic.CanImpersonate(this.entityID);
            }
        }
	    #endregion // Getter Accessors for inheritable properties

        #region Manager Properties

        /// <summary>
        /// Filled on first read without the lock used by the other lazy members, so two threads
        /// reading at the same moment may each build the array.
        /// </summary>
        public long[] ManagerIDs
	    {
	        get
	        {
                if (managerIDs == null)
                {
                    managerIDs = GetManagerIDs();
                }

                return managerIDs;
	        }
	    }

        public long[] EmployeeIDs
	    {
	        get
            {
                if (employeeIDs == null)
                {
                    employeeIDs = GetEmployeeIDs();
                }

                return employeeIDs;
	        }
	    }

	    /// <summary>
	    /// Each read resolves the cached IDs through PrincipalCache into a new list. Employees
	    /// works the same way.
	    /// </summary>
	    public List<Principal> Managers
	    {
	        [DebuggerNonUserCode]
	        get { return PrincipalCache.GetPrincipals(ManagerIDs); }
	    }
        public List<Principal> Employees
        {
            [DebuggerNonUserCode]
            get { return PrincipalCache.GetPrincipals(EmployeeIDs); }
        }
        #endregion Manager Properties

        #region // Tests

        public bool IsGroup()
        {
            return IsGroup(this.PrincipalType);
        }
        /// <summary>
        /// Only GROUP counts as a group, so NONE and every other type return false.
        /// </summary>
        public static bool IsGroup(PrincipalTypeEnum principalType)
        {
            return principalType == PrincipalTypeEnum.GROUP;
        }

        #endregion // Tests

        #region // Access Rights //

        /// <summary>
        /// Checked in order. First, if this principal can impersonate, the answer is true for any
        /// caller. Next, an entry must match the exact right and the principal's ID; rights are
        /// compared for equality here, not as flags. Last, an administrator right on the owner
        /// grants any right, and that check climbs the owner chain until the system group. Example:
        /// P has ADMINISTRATOR on owner O; HasRight(P, VIEWER) with no VIEWER entry returns true
        /// through O.
        /// </summary>
        public bool HasRight(Principal principal, UserAccessRightsEnum right)
        {
            if (this.CanImpersonate)
            {
                /// godkend ellers administrator kan impersonate
                return true;
            }
            
            foreach (PrincipalRight pright in AccessRights)
            {
                if ((pright.AccessRight == right) && (pright.PrincipalID == (principal.EntityID)))
                {
                    return true;
                }
            }

            // recursive, see if this one is the admin of our owner
            if (this.EntityID != Group.SystemGroupID && Owner != Group.SystemGroupID)	// wee don't want to scan the branches above, so we cut it here
            {
				Principal owner = PrincipalCache.GetPrincipal(Owner);
                if (owner.HasRight(principal, UserAccessRightsEnum.ADMINISTRATOR))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first entry found for the principal, with no owner lookup, and NONE when
        /// there is none.
        /// </summary>
        public UserAccessRightsEnum GetRight(Principal principal)
        {
            foreach (PrincipalRight pright in AccessRights)
            {
                if (pright.PrincipalID == principal.EntityID)
                {
                    return pright.AccessRight;
                }
            }
            return UserAccessRightsEnum.NONE;
        }

        public PrincipalRight GetRightData(Principal principal)
        {
            return GetRightData(principal.EntityID);
        }

        /// <summary>
        /// Returns the first matching entry, or null. DefaultDelegatePrivacy and
        /// CurrentNotifyOptions depend on this null.
        /// </summary>
        public PrincipalRight GetRightData(long principalID)
        {
            foreach (PrincipalRight pright in AccessRights)
            {
                if (pright.PrincipalID == principalID)
                {
                    return pright;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses a bitwise test, so several rights can be asked for at once: an entry counts when
        /// its right shares any bit with the mask. An ID is added once for each matching entry.
        /// </summary>
        public long[] GetPrincipalsWithRight(UserAccessRightsEnum rights)
        {
            ArrayList list = new ArrayList();
            foreach (PrincipalRight right in this.AccessRights)
            {
                if ((right.AccessRight & rights) != 0)
                {
                    list.Add(right.PrincipalID);
                }
            }
            long[] ids = new long[list.Count];
            list.CopyTo(ids);
            return ids;
        }
		#endregion // Access Rights //

        #region // Properties //

		/// <summary>
		/// Looks in this principal's own Properties first and then walks InheritsFrom through
		/// PrincipalCache. It returns null only when no principal in the chain has the key in the
		/// section.
		/// </summary>
		public string GetInheritedProperty(string section, string key)
		{
			// see if local has value
			string val = GetProperty(section, key);
			if (val != null)
			{
				return val;
			}
			// else ancesters ask next
			if (InheritsFrom != 0L)
			{
				return PrincipalCache.GetPrincipal(InheritsFrom).GetInheritedProperty(section, key);
			}

			return null;
		}
		public string GetInheritedProperty(string section, string key, string defValue)
		{
			string ret = GetInheritedProperty(section, key);
			return ret != null ? ret : defValue;
		}
		/// <summary>
		/// The found string is converted to the runtime type of defValue with Convert.ChangeType.
		/// For "42" with a boxed int default, the result is the int 42. With a null default, the
		/// raw string is returned.
		/// </summary>
		public object GetInheritedProperty(string section, string key, object defValue)
		{
			string strObj = GetInheritedProperty(section, key);
            return strObj != null ? defValue != null ? Convert.ChangeType(strObj, defValue.GetType()) : strObj : defValue;
		}
		/// <summary>
		/// Boolean.Parse, and the Int32, Int64 and Double parsing below, throw FormatException on
		/// bad stored text instead of returning the default. The default is used only when the key
		/// is missing.
		/// </summary>
		public bool GetInheritedProperty(string section, string key, bool defValue)
		{
			string strObj = GetInheritedProperty(section, key);
			return strObj != null ? Boolean.Parse(strObj) : defValue;
		}
		public int GetInheritedProperty(string section, string key, int defValue)
		{
			string strObj = GetInheritedProperty(section, key);
			return strObj != null ? Int32.Parse(strObj) : defValue;
		}
		public long GetInheritedProperty(string section, string key, long defValue)
		{
			string strObj = GetInheritedProperty(section, key);
            return strObj != null ? Int64.Parse(strObj) : defValue;
		}
		public double GetInheritedProperty(string section, string key, double defValue)
		{
			string strObj = GetInheritedProperty(section, key);
            return strObj != null ? Double.Parse(strObj) : defValue;
		}

		/// <summary>
		/// Returns null when the key is absent from the section. The inherited lookup depends on
		/// this to move on to the parent.
		/// </summary>
		public string GetProperty(string section, string key)
		{
			return Properties[section].ContainsKey(key) ? Properties[section][key] : null;
		}

		public string GetProperty(string section, string key, string defaultValue)
		{
			return Properties[section].AsString(key, defaultValue);
		}
		public int GetProperty(string section, string key, int defaultValue)
		{
			return Properties[section].AsInt(key, defaultValue);
		}
		public long GetProperty(string section, string key, long defaultValue)
		{
			return Properties[section].AsLong(key, defaultValue);
		}
		public bool GetProperty(string section, string key, bool defaultValue)
		{
			return Properties[section].AsBool(key, defaultValue);
		}
		/// <summary>
		/// The Properties getter on the first line makes sure the properties field is set before
		/// the next line reads it directly. The whole collection is then serialized back into the
		/// row, so the change lives in the DataRow.
		/// </summary>
		public void SetProperty(string section, string key, object value)
		{
			Properties[section].Set(key, value);
			row[colPrincipalProperties] = properties.ToXml();
		}
		#endregion // Properties //

        #region Containing Groups

        /// <summary>
        /// Delegates fully to PrincipalLogic. forceRequery is passed through unchanged.
        /// </summary>
        public long[] GetContainingGroups(bool alsoNested, bool forceRequery)
        {
            return GlobalSettings.Logic.PrincipalLogic.GetContainingGroups(this.EntityID, alsoNested, forceRequery);
        }
        #endregion Containing Groups

        #region Notification Helpers

        /// <summary>
        /// indicates whether we need to notify on selected event
        /// </summary>
	    public bool HasNotifyValue(NotificationOptionsEnum option)
        {
            // Each case reads the inherited notification setting. Options without a case here
            // return false.
            switch (option)
            {
                case NotificationOptionsEnum.NEW: {
                    return NotifyNew;
                }
                case NotificationOptionsEnum.MODIFY: {
                    return NotifyModified;
                }
                case NotificationOptionsEnum.CLOSED: {
                    return NotifyClosed;
                }
                case NotificationOptionsEnum.CLOSED_OTHER_RECIPIENT: {
                    return NotifyClosedByOtherRecipient;
                }
                case NotificationOptionsEnum.AS_CC: {
                    return NotifyAsCC;
                }
            }
            return false;
	    }

        /// <summary>
        /// finds the current (logon) principal's notification settings
        /// returns a bit mask of all possible notification entries
        /// </summary>
        public static NotificationOptionsEnum CurrentNotifyOptions
        {
            get
            {
                // forældres settings styre også!!!!
                Principal account = PrincipalCache.GetPrincipal(Entity.AccountID);
                PrincipalRight right = null;
                // When Entity.UserID is non-zero and differs from Entity.AccountID, the account's
                // right entry for that user is taken, and the user's own principal then supplies
                // the fallback settings.
                if (Entity.UserID != 0 && Entity.UserID != Entity.AccountID)
                {
                    right = account.GetRightData(Entity.UserID);
                    account = PrincipalCache.GetPrincipal(Entity.UserID);
                }
                // Every option starts unset and is OR-ed in by addNotifyOption, so the order of
                // the five calls does not change the result.
                NotificationOptionsEnum mask = NotificationOptionsEnum.NONE;

                addNotifyOption(account, right, ref mask, NotificationOptionsEnum.AS_CC);
                addNotifyOption(account, right, ref mask, NotificationOptionsEnum.CLOSED);
                addNotifyOption(account, right, ref mask, NotificationOptionsEnum.CLOSED_OTHER_RECIPIENT);
                addNotifyOption(account, right, ref mask, NotificationOptionsEnum.MODIFY);
                addNotifyOption(account, right, ref mask, NotificationOptionsEnum.NEW);

                return mask;
            }
        }

		#endregion Notification Helpers

        #region Email Formats

        /// <summary>
        /// An empty name returns the address unchanged. Quotes are escaped with a backslash only
        /// when the name has no escaped quote yet, so Ann "A" becomes Ann \"A\". MailAddress then
        /// formats the name and address, and it throws on a null or malformed address.
        /// </summary>
        public static string CreatePrettyEmailAddress(string emailAddress, string displayName)
		{
			if (string.IsNullOrEmpty(displayName)) return emailAddress;
			if (displayName.Contains("\"") && !displayName.Contains("\\\""))
			{
				displayName = displayName.Replace("\"", "\\\"");
			}
			var mail = new MailAddress(emailAddress, displayName);
			return mail.ToString();
		}
        #endregion Email Formats

        #region Delegate Notification Helpers

        /// <summary>
        /// A missing forwarding row, or a null column on it, gives None. The documents variant
        /// below follows the same rule.
        /// </summary>
        public EmailNotificationOptionsEnum GetDelegateEmailNotificationOptions(long delegateID)
        {
            PrincipalDataSet.ABPrincipalRightsRow row = GetDelegateRow(delegateID);
            return row != null && !row.IsEmailNotificationOptionsNull()
                    ? (EmailNotificationOptionsEnum) row.EmailNotificationOptions : EmailNotificationOptionsEnum.None;
        }

        public EmailNotificationOptionsEnum GetDelegateDocumentsEmailNotificationOptions(long delegateID)
        {
            PrincipalDataSet.ABPrincipalRightsRow row = GetDelegateRow(delegateID);
            return row != null && !row.IsDocumentsEmailNotificationOptionsNull()
                    ? (EmailNotificationOptionsEnum)row.DocumentsEmailNotificationOptions
                        : EmailNotificationOptionsEnum.None;
        }

        /// <summary>
        /// Returns string.Empty, not null, when there is no forwarding row or its address is null.
        /// </summary>
        public string GetDelegateNotificationEmailAddress(long delegateID)
        {
            PrincipalDataSet.ABPrincipalRightsRow row = GetDelegateRow(delegateID);
            return row != null && !row.IsNotificationEmailAddressNull()
                    ? row.NotificationEmailAddress
                    : string.Empty;
        }

        #endregion Delegate Notification Helpers

        #region // Private Implementations //



        private object GetNonInheritValue(DataColumn col)
        {
            return GetNonInheritValue(col, null);
        }

        /// <summary>
        /// Returns the column value, or defaultValue when it is DBNull. The one-argument overload
        /// uses null as the default.
        /// </summary>
        private object GetNonInheritValue(DataColumn col, object defaultValue)
        {
            object val = row[col];
            return val != DBNull.Value ? val : defaultValue;
        }

        /// <param name="propertyName">a debugging overhead, only used for the properties dialog</param>
        /// <param name="col">the column to retrieve</param>
        /// <param name="defaultValue">the (default) value that indicates NULL</param>
        /// <returns>the retrieved value</returns>
        private object GetInheritedValue(string propertyName, DataColumn col, object defaultValue)
        {
            // The same DataColumn is used on the parent's row, so every ancestor from
            // PrincipalCache must belong to the same DataTable; DataRow throws when indexed with a
            // column from another table. Example: user U has a null DateFormat and InheritsFrom G,
            // and G stores a format, so U returns G's value.
            object val = row[col];

            if (val == DBNull.Value && InheritsFrom == 0)
            {
                return defaultValue;
            }
            if (val != DBNull.Value)
            {
                return val;
            }
			Principal parent = PrincipalCache.GetPrincipal(InheritsFrom);
            return parent.GetInheritedValue(propertyName, col, defaultValue);
        }

		/// <summary>
		/// A non-null per-option value on the right decides on its own after Boolean.Parse. Even
		/// "false" returns at once, without consulting the principal's settings. Only when there is
		/// no right, or it holds no value for this option, does the principal's inherited setting
		/// apply.
		/// </summary>
		private static void addNotifyOption(Principal prin, PrincipalRight right, 
            ref NotificationOptionsEnum mask, NotificationOptionsEnum curVal)
		{
			// figure out the action
			if (right != null)
			{
				string righVal;
				// means this person is a recipient, and has a defined "right"
				if ((righVal = right.GetNotifyValue(curVal)) != null)
				{
					if (Boolean.Parse(righVal))
					{
						mask |= curVal;
					}
					return;
				}
            }
            if (prin.HasNotifyValue(curVal))
            {
                mask |= curVal;
            }

        }

        private long[] GetManagerIDs()
        {
            List<long> managerIDs = new List<long>();
            // The relation name must exist on the row's table. Each child row is cast to the typed
            // view row, so the relation must point at V_PrincipalManager rows; the employee method
            // depends on its view in the same way.
            DataRow[] managerRows = row.GetChildRows("ABPrincipals_V_PrincipalManager");
            foreach (PrincipalDataSet.V_PrincipalManagerRow managerRow in managerRows)
            {
                managerIDs.Add(managerRow.ManagerID);
            }
            return managerIDs.ToArray();
        }

        private long[] GetEmployeeIDs()
        {
            List<long> employeeIDs = new List<long>();
            DataRow[] employeeRows = row.GetChildRows("ABPrincipals_V_PrincipalEmployee");
            foreach (PrincipalDataSet.V_PrincipalEmployeeRow employeeRow in employeeRows)
            {
                employeeIDs.Add(employeeRow.EmployeeID);
            }
            return employeeIDs.ToArray();
        }

        private PrincipalDataSet.ABPrincipalRightsRow GetDelegateRow(long delegateID)
        {
            // Assumes the row's DataSet is a PrincipalDataSet. The lookup key uses
            // Entity.AccountID, not this principal's ID, together with the delegate ID and the
            // FORWARD_TO right as an int. The result is null when no such rule row is loaded.
            PrincipalDataSet principalDS = (PrincipalDataSet)row.Table.DataSet;
            PrincipalDataSet.ABPrincipalRightsRow ruleRow = principalDS.ABPrincipalRights.FindByPrincipalIDPrincipalIDWithRightsAccessRight(Entity.AccountID, delegateID, (int)UserAccessRightsEnum.FORWARD_TO);
            return ruleRow;
        }

        #endregion // Private Implementations //

    }
}
