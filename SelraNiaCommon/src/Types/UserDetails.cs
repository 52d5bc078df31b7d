/*
 * Defines user data: preference key names, a record used to create a user, a record used to update
 * one, and a serializable reminder record. CreateUserStruct.Validate checks the name and email
 * list and throws LogicException on the first problem it finds. UserDetails records in DetailsMask
 * which fields were assigned through Set or SetIfDirty, and its Validate checks only the flagged
 * department and principal details. UserReminderDetails holds reminder times, and its optional
 * recipient reminder is left out of XML serialization.
 */
using System;
using System.Xml.Serialization;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Types
{
    using Validation = SelraNia.Common.Utilities.Validation;

    /// <summary>
    /// Each key is a section name, an underscore and a setting name; for example, DATE_FORMAT is
    /// "AB_General_DateFormat".
    /// </summary>
    public class UserPropertiesConstants
    {
        public const string SECTION_MAIL = "AB_Mail";
        public const string SECTION_GENERAL = "AB_General";
        public const string SECTION_REMINDER = "AB_Reminder";
        public const string SECTION_DEFAULTS = "AB_Defaults";

        public const string ADD_ACTIVITY_ON_MAIL = SECTION_MAIL + "_" + "AddActivity";
        public const string DATE_FORMAT = SECTION_GENERAL + "_" + "DateFormat";
        public const string AUTO_REFRESH = SECTION_GENERAL + "_" + "AutoRefresh";
        public const string HIDE_FUTURE_TASKS = SECTION_GENERAL + "_" + "HideFutureTasks";
        public const string SHOW_FOLDERS = SECTION_GENERAL + "_" + "ShowFolders";
        public const string DAYS_IN_RECYCLE = SECTION_GENERAL + "_" + "DaysInRecycle";
        public const string COPY_PARENT_VALUES = SECTION_GENERAL + "_" + "CopyFromParent";
        public const string AMPM = SECTION_GENERAL + "_" + "Ampm";
        public const string TIME_LEADING_ZERO = SECTION_GENERAL + "_" + "TimeLeadingZero";
        public const string PUBLIC_REMINDER_TASK_CREATED_BY_ME = SECTION_REMINDER + "_" + "PublicReminderTaskCreatedByMe";
        public const string PRIVATE_REMINDER_TASK_CREATED_BY_ME = SECTION_REMINDER + "_" + "PrivateReminderTaskCreatedByMe";
        public const string PRIVATE_REMINDER_TASK_I_RECIEVE = SECTION_REMINDER + "_" + "PrivateReminderTaskIRecieve";
        public const string INTERFACE = SECTION_GENERAL + "_" + "Interface";
        public const string REC_MAIL_FORMAT = SECTION_MAIL + "_" + "Format";
        public const string TASK_OPTION_FLAGS = SECTION_DEFAULTS + "_" + "TaskOptionFlags";
        public const string DELEGATE_PRIVACY = SECTION_DEFAULTS + "_" + "DelegatePrivacy";
    }

    public struct CreateUserStruct
    {
        //principal
        public System.Int64 Owner;
        public System.String UserName;
        public System.String[] Emails;
        //Users
        public UserTypesEnum UserType;
        public System.String LdapID;
        public System.Int32 LdapTStamp;
        public System.String JobTitle;
        public System.Int64[] UserDelegates;
        public System.String Language;
        public System.String DateFormat;

        public AuthenticationType Authentication;

        public ClientType UserClient;

        /// <summary>
        /// Validates only the primary email address.
        /// </summary>
        public void Validate()
        {
            // PrincipalDetails.ValidateEmail supplies the default policy for which addresses get a
            // format check.
            Validate(PrincipalDetails.ValidateEmail);
        }

        /// <summary>
        /// Validates the emails addresses according to the specified policy.
        /// </summary>
        /// <param name="emailToValidate"></param>
        public void Validate(EmailToValidate emailToValidate)
        {
            // The checks run in this order: missing list, missing name, name length, format and
            // length of each address, all-blank list, then LdapID length. The first failure
            // throws.
            if (Emails == null || Emails.Length == 0)
            {
                throw new Logging.LogicException("Attempt to create user without email.", ServerErrorCodes.NO_PERMISSION);
            }

            if (String.IsNullOrEmpty(UserName))
            {
                throw new Logging.LogicException("Attempt to create user without name.", ServerErrorCodes.NO_PERMISSION);
            }

            Validation.CheckExceedMaxLength(UserName, 255, "PrincipalName");

            bool empty = true;

            for (int i = 0; i < Emails.Length; i++)
            {
                // empty stays true only when every entry is null or whitespace; for example,
                // {null, " "} passes the first check but is rejected after the loop.
                if (empty && Emails[i] != null && !Emails[i].Trim().Equals(String.Empty))
                {
                    empty = false;
                }
                if (Emails[i] != null)
                {
                    // With Primary, only index 0 is format-checked. With All, every non-null entry
                    // is checked. Any other policy skips format checks.
                    if (emailToValidate == EmailToValidate.All || (emailToValidate == EmailToValidate.Primary && i == 0))
                    {
                        if (!Validation.IsEmailValid(Emails[i]))
                        {
                            throw new Logging.LogicException(
                                String.Format(SelraNia.Shared.Resources.Messages.Validations.ErrorPrincipalNotValidEmailAddress, Emails[i]), ServerErrorCodes.INVALID_EMAIL);
                        }
                    }
                }
                // The length is checked on the trimmed address, while the format was checked on
                // the untrimmed one.
                if (Emails[i] != null)
                    Validation.CheckExceedMaxLength(Emails[i].Trim(), 128, "PrincipalEmail");
            }

            if (empty)
            {
                throw new Logging.LogicException(SelraNia.Shared.Resources.Messages.Validations.ErrorUserEmailsEmpty, ServerErrorCodes.MISSING_REQUIRED_FIELDS);
            }

            Validation.CheckExceedMaxLength(LdapID, 255, "UserLdapID");
        }
    }

    public struct UserDetails
    {
        #region  Members

        //Users
        public UserTypesEnum UserType;
        public System.String JobTitle;
        public System.String Department;
        public System.Boolean IsPrivate;
        //principal
        public PrincipalDetails principalDetails;

        public System.Int64[] userDelegates;

        public ClientType UserClient;

        #endregion
        /// <summary>
        /// Bit flags naming the fields that were assigned. Validate looks only at flagged fields.
        /// </summary>
        public UserDetailsValidFields DetailsMask;

        /// <summary>
        /// Only a change, as judged by Validation.IsEqual, assigns the field and sets its flag, so
        /// untouched fields stay out of the mask.
        /// </summary>
        public void SetIfDirty(UserDetailsValidFields field, object oldVal, object newVal)
        {
            if (!Validation.IsEqual(oldVal, newVal))
            {
                Set(field, newVal);
            }
        }

        public void Set(UserDetailsValidFields field, object value)
        {
            // A value of the wrong type makes the cast throw before the flag is set. A field with
            // no matching case is still added to the mask.
            switch (field)
            {
                case UserDetailsValidFields.JOB_TITLE:
                        JobTitle = (System.String)value;
                    break;
                case UserDetailsValidFields.DEPARTMENT:
                        Department = (System.String)value;
                    break;
                case UserDetailsValidFields.IS_PRIVATE:
                        IsPrivate = (System.Boolean)value;
                    break;
                case UserDetailsValidFields.USER_TYPE:
                        UserType = (UserTypesEnum)value;
                    break;
                case UserDetailsValidFields.PRINCIPAL_DETAILS:
                        principalDetails = (PrincipalDetails)value;
                    break;
                case UserDetailsValidFields.USER_DELEGATES:
                        userDelegates = (System.Int64[])value;
                    break;
                case UserDetailsValidFields.CLIENT_TYPE:
                    UserClient = (ClientType)value;
                    break;
            }
            // ORs the flag into the mask, so the mask only grows and earlier flags are kept.
            DetailsMask |= field;
        }

        public void Validate()
        {
            Validate(PrincipalDetails.ValidateEmail);
        }

        public void Validate(EmailToValidate emailToValidate)
        {
            // UserType, JobTitle, IsPrivate, userDelegates and UserClient are not checked here.
            if ((DetailsMask & UserDetailsValidFields.DEPARTMENT) != 0)
            {
                Validation.CheckExceedMaxLength(Department, 255, "UserDepartment");
            }

            if ((DetailsMask & UserDetailsValidFields.PRINCIPAL_DETAILS) != 0)
            {
                principalDetails.Validate(emailToValidate);
            }
        }
    }

    /// <summary>
    /// object for multiple select for all
    /// </summary>
    [Serializable]
    public class UserReminderDetails
    {

        private System.Int64 entityID;
        private System.Int64 accountID;
        private System.Int64 userID;
        private System.DateTime selfReminder;
        /// <summary>
        /// Null when the four-argument constructor is used.
        /// </summary>
        private System.DateTime? recipientReminder;

        /// <summary>
        /// Leaves every field at its default value.
        /// </summary>
        public UserReminderDetails()
        {
        }

        public UserReminderDetails(System.Int64 userID, System.Int64 accountID, System.Int64 entityID, System.DateTime selfReminder)
        {
            this.accountID = accountID;
            this.userID = userID;
            this.entityID = entityID;
            this.selfReminder = selfReminder;
            this.recipientReminder = null;
        }

        /// <summary>
        /// Sets the required fields through the four-argument constructor, then stores the
        /// recipient reminder.
        /// </summary>
        public UserReminderDetails(System.Int64 userID, System.Int64 accountID, System.Int64 entityID, System.DateTime selfReminder, System.DateTime recipientReminder)
            : this(userID, accountID, entityID, selfReminder)
        {
            this.recipientReminder = recipientReminder;
        }

		public System.Int64 EntityID
		{
			get { return entityID; }
			set { entityID = value; }
		}

		public System.Int64 AccountID
		{
			get { return accountID; }
			set { accountID = value; }
		}

		public System.Int64 UserID
		{
			get { return userID; }
			set { userID = value; }
		}

		public System.DateTime SelfReminder
		{
			get { return selfReminder; }
			set { selfReminder = value; }
		}

		/// <summary>
		/// Excluded from XML serialization, so a round trip through XmlSerializer leaves this value
		/// null.
		/// </summary>
		[XmlIgnore]
		public System.DateTime? RecipientReminder
		{
			get { return recipientReminder; }
			set { recipientReminder = value; }
		}
	}
}
