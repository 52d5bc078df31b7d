/*
 * Holds a principal's profile and notification settings as a mutable value type, together with a
 * record of which fields have been assigned. Set and SetIfDirty write one field chosen by a flag
 * and add that flag to DetailsMask. Validate later checks only the flagged fields, so a partial
 * update validates just the fields it touched. Validate also rewrites NotifyTypes into a
 * normalized form. Because the type is a struct, these methods change only the variable they are
 * called on, not copies passed or returned elsewhere.
 */
using System;
using SelraNia.Common.Config;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Types {
    using Validation = SelraNia.Common.Utilities.Validation;

  public struct PrincipalDetails{
		/// <summary>
		/// Process-wide email check mode used by the parameterless Validate; the static constructor
		/// sets it once and every instance shares it.
		/// </summary>
		public static readonly EmailToValidate ValidateEmail;

    public string Name;
    public string[] Emails;
    public long Owner;
    public long InheritsFrom;
    public bool NotifyNew;
    public bool NotifyModified;
    public bool NotifyClosed;
    public bool NotifyClosedByOtherRecipient;
    public bool NotifyAsCC;
    public string NotifyTypes;
    public bool CanInviteGuest;
    public bool AllowChangeInheritFrom;
    public bool AddActivityOnMail;
    public string DateFormat;
    public int AutoRefresh;
    public int HideFutureTasks;
    public bool ShowFolders;
    public int DaysInRecycle;
    public bool CopyFromParent;
    public bool AmPm;
    public bool TimeLeadingZero;
    public int PublicReminderTaskCreatedByMe;
    public int PrivateReminderTaskCreatedByMe;
    public int PrivateReminderTaskIRecieve;
    public UserInterfaceEnum Interface;
    public MailFormatEnum MailFormat;
    public string LdapID;
    public int LdapTStamp;
    public DateTime SynchedAt;
    public int LdapFailures;
    public string ExchangeAddress;
    public string MailNickname;
    public AuthenticationType Authentication;
    /// <summary>
    /// Flags of the fields assigned through Set; Validate reads it to decide which checks run, so a
    /// field assigned directly, without Set, is not checked unless its flag is added here too.
    /// </summary>
    public PrincipalDetailsValidFields DetailsMask;

    /// <summary>
    /// Defaults to checking only the primary address. On a server the "ValidateEmail" value under
    /// "SelraNia.Server" overrides it, and a read failure keeps the default.
    /// </summary>
    static PrincipalDetails() {
			ValidateEmail = EmailToValidate.Primary;

      if (GlobalSettings.IsServer) {
        try { ValidateEmail = (EmailToValidate)GlobalSettings.ServerSettings["SelraNia.Server"].AsInt("ValidateEmail", 1); }
        catch (Exception) { /* do not worry, will use default */ }
      }
    }

    /// <summary>
    /// Compares with Validation.IsEqual and calls Set only when the values differ, so an unchanged
    /// value keeps its flag out of DetailsMask and is not validated.
    /// </summary>
    public void SetIfDirty(PrincipalDetailsValidFields field, object oldVal, object newVal) {
      if (!Validation.IsEqual(oldVal, newVal))
        Set(field, newVal);
    }

    /// <summary>
    /// Writes the field chosen by the flag, unboxing value to that field's exact type: a boxed int
    /// given for a long field such as OWNER throws InvalidCastException before the mask is touched.
    /// </summary>
    public void Set(PrincipalDetailsValidFields field, object value) {
      switch (field) {
        case PrincipalDetailsValidFields.NAME: Name = (string)value; break;
        case PrincipalDetailsValidFields.EMAILS: Emails = (string[])value; break;
        case PrincipalDetailsValidFields.OWNER: Owner = (long)value; break;
        case PrincipalDetailsValidFields.INHERITS_FROM: InheritsFrom = (long)value; break;
        case PrincipalDetailsValidFields.NOTIFY_NEW: NotifyNew = (bool)value; break;
        case PrincipalDetailsValidFields.NOTIFY_MODIFIED: NotifyModified = (bool)value; break;
        case PrincipalDetailsValidFields.NOTIFY_CLOSED: NotifyClosed = (bool)value; break;
        case PrincipalDetailsValidFields.NOTIFY_CLOSED_BY_OTHER_RECIPIENT: NotifyClosedByOtherRecipient = (bool)value; break;
        case PrincipalDetailsValidFields.NOTIFY_AS_CC: NotifyAsCC = (bool)value; break;
        case PrincipalDetailsValidFields.NOTIFY_TYPES: NotifyTypes = (string)value; break;
        case PrincipalDetailsValidFields.CAN_INVITE_GUEST: CanInviteGuest = (bool)value; break;
        case PrincipalDetailsValidFields.ALLOW_CHANGE_INHERIT_FROM: AllowChangeInheritFrom = (bool)value; break;
        case PrincipalDetailsValidFields.ADD_ACTIVITY_ON_MAIL: AddActivityOnMail = (bool)value; break;
        case PrincipalDetailsValidFields.DATE_FORMAT: DateFormat = (string)value; break;
        case PrincipalDetailsValidFields.AUTO_REFRESH: AutoRefresh = (int)value; break;
        case PrincipalDetailsValidFields.HIDE_FUTURE_TASKS: HideFutureTasks = (int)value; break;
        case PrincipalDetailsValidFields.SHOW_FOLDERS: ShowFolders = (bool)value; break;
        case PrincipalDetailsValidFields.DAYS_IN_RECYCLE: DaysInRecycle = (int)value; break;
        case PrincipalDetailsValidFields.COPY_FROM_PARENT: CopyFromParent = (bool)value; break;
        case PrincipalDetailsValidFields.AM_PM: AmPm = (bool)value; break;
        case PrincipalDetailsValidFields.TIME_LEADING_ZERO: TimeLeadingZero = (bool)value; break;
        case PrincipalDetailsValidFields.PUBLIC_REMINDER_TASK_CREATED_BY_ME: PublicReminderTaskCreatedByMe = (int)value; break;
        case PrincipalDetailsValidFields.PRIVATE_REMINDER_TASK_CREATED_BY_ME: PrivateReminderTaskCreatedByMe = (int)value; break;
        case PrincipalDetailsValidFields.PRIVATE_REMINDER_TASK_I_RECIEVE: PrivateReminderTaskIRecieve = (int)value; break;
        case PrincipalDetailsValidFields.INTERFACE: Interface = (UserInterfaceEnum)value; break;
        case PrincipalDetailsValidFields.MAIL_FORMAT: MailFormat = (MailFormatEnum)value; break;
        case PrincipalDetailsValidFields.LDAP_ID: LdapID = (string)value; break;
        case PrincipalDetailsValidFields.LDAP_T_STAMP: LdapTStamp = (int)value; break;
        case PrincipalDetailsValidFields.SYNCHED_AT: SynchedAt = (DateTime)value; break;
        case PrincipalDetailsValidFields.LDAP_FAILURES: LdapFailures = (int)value; break;
        case PrincipalDetailsValidFields.EXCHANGE_ADDRESS: ExchangeAddress = (string)value; break;
        case PrincipalDetailsValidFields.MAIL_NICKNAME: MailNickname = (string)value; break;
        case PrincipalDetailsValidFields.AUTHENTICATION: Authentication = (AuthenticationType)value; break;
      }
      // Runs after the switch whatever case matched, so a flag with no matching case still enters
      // the mask while assigning nothing.
      DetailsMask |= field;
    }

    public void Validate() { Validate(ValidateEmail); }

    public void Validate(EmailToValidate emailToValidate) {
      // In All mode every non-null entry's format is checked, and in Primary mode only the first
      // entry's; any other mode checks none. A format error is thrown before the emptiness check
      // below.
      if ((DetailsMask & PrincipalDetailsValidFields.EMAILS) != 0) {
        bool isEmpty = true;

        for (int i = 0; i < Emails.Length; i++) {
          if (isEmpty && Emails[i] != null && !Emails[i].Trim().Equals(String.Empty))
            isEmpty = false;

          if (Emails[i] != null &&
              (emailToValidate == EmailToValidate.All || (emailToValidate == EmailToValidate.Primary && i == 0)) &&
              !Validation.IsEmailValid(Emails[i]))
            throw new LogicException(String.Format(Messages.Validations.ErrorPrincipalNotValidEmailAddress, Emails[i]), ServerErrorCodes.INVALID_EMAIL);
        }
        
        // The list counts as empty when every entry is null or whitespace, as with { null, " " }
        // or an empty array.
        if (isEmpty)
          throw new LogicException(Messages.Validations.ErrorPrincipalEmailsEmpty, ServerErrorCodes.MISSING_REQUIRED_FIELDS);
      }

      // A name must contain a non-whitespace character, and it is then held to 255 characters.
      if ((DetailsMask & PrincipalDetailsValidFields.NAME) != 0) {
        if (Name == null || Name.Trim().Equals(String.Empty))
          throw new LogicException(Messages.Validations.ErrorPrincipalNameEmpty, ServerErrorCodes.MISSING_REQUIRED_FIELDS);

        Validation.CheckExceedMaxLength(this.Name, 255, "PrincipalName");
      }

      if ((DetailsMask & PrincipalDetailsValidFields.NOTIFY_TYPES) != 0) {
        // A trimmed value equal to the SMS or SMTP name alone is accepted unchanged; anything else
        // must be a comma-separated list of those names.
        if (!NotifyTypes.Trim().Equals(NotificationTypeEnum.SMS.ToString()) && !NotifyTypes.Trim().Equals(NotificationTypeEnum.SMTP.ToString())) {
          // A single item that is not SMS or SMTP has no comma and is rejected here.
          if (NotifyTypes.IndexOf(",") == -1)
            throw new LogicException(Messages.Validations.ErrorPrincipalNotValidNotifyTypes, ServerErrorCodes.INVALID_DATA);

          Validation.CheckExceedMaxLength(NotifyTypes.Trim(), 50, "UserNotifyTypes");

          string s = NotifyTypes.Trim();
          string sb = String.Empty;

          // Rebuilds the list from trimmed items and rejects any item that is not SMS or SMTP,
          // including an empty one. For " SMS , SMTP " the items are "SMS" and "SMTP", giving
          // "SMS,SMTP". For "SMS," the text after the last comma is empty, so the loop ends with
          // "SMS". ",SMS" fails on its empty first item. Repeated names are kept.
          while (s.Length > 0) {
            // Adds a separator only after an earlier item has been written.
            if (sb.Length > 0)
              sb += ",";

            int comma = s.IndexOf(",");
            string item = (comma == -1 ? s : s.Substring(0, comma)).Trim();

            if (item.Equals(NotificationTypeEnum.SMS.ToString()) ||
                item.Equals(NotificationTypeEnum.SMTP.ToString())) {
              sb += item;
              s = comma == -1 ? String.Empty : s.Substring(comma + 1);
            }
            else
              throw new LogicException(Messages.Validations.ErrorPrincipalNotValidNotifyTypes, ServerErrorCodes.INVALID_DATA);
          }

          // Replaces the field with the normalized list, so a successful Validate can change
          // NotifyTypes.
          NotifyTypes = sb;
        }
      }

      // LdapID is held to 255 characters.
      if ((DetailsMask & PrincipalDetailsValidFields.LDAP_ID) != 0)
        Validation.CheckExceedMaxLength(LdapID, 255, "UserLdapID");
    }
  }
}
