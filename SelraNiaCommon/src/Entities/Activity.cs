/*
 * Wraps one activity row of a DataTable and turns the parameters stored with it into display text:
 * HTML by default, or plain text when PlainText is set. The static CreateParamsXML methods build
 * the parameter XML. It has one section named after the activity type, holding keys such as TO,
 * ATTACH or FROM_/TO_ field pairs. ParseActivity later reads that section back through
 * GetParameter(s) and GetPrefixedParameter(s), fills an argument array for each activity type and
 * formats it with a resource pattern keyed by the type name. Names of people, items, fields and
 * attachments come from cache lookups in virtual methods that subclasses can replace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Web;
using SelraNia.Common.API;
using SelraNia.Common.Config;
using SelraNia.Common.Helpers;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Shared.Resources;
using SelraNia.Shared.Resources.Enums;
using SelraNia.Shared.Resources.Lists;
using ActivityTypeEnum = SelraNia.Common.Types.ActivityTypeEnum;
using AttachmentTypeEnum = SelraNia.Common.Types.AttachmentTypeEnum;
using FieldDataTypeEnum = SelraNia.Common.Types.FieldDataTypeEnum;
using ActivityTypeResources = SelraNia.Shared.Resources.Enums.ActivityTypeEnum;
using PriorityEnum = SelraNia.Shared.Resources.Enums.PriorityEnum;
using Log=SelraNia.Common.Logging.Log;
namespace SelraNia.Common.Entities
{
	/// <summary>
	/// Read-only view over a DataRow: the column objects are resolved once in the constructor, and
	/// every property reads or writes this.row through them. Comparable, so lists of activities
	/// sort by transaction, then by a static weight per type, then by entity ID.
	/// </summary>
	public class Activity : Dependent, IComparable
	{
		public const long DefaultID = Int64.MinValue;
		public const int DefaultCount = Int32.MinValue;
		public const int NoLimit = -1;

        /// <summary>
        /// Replacement key for newline in resx for HTML
        /// </summary>
        public const string NewLine = "<br/>";

		#region Constants

        /// <summary>
        /// Fixed day-first patterns that DateToString writes after the "D#" prefix, always with the
        /// invariant culture, so the stored text does not depend on the server's locale.
        /// </summary>
        private const string basicDateOnlyFormat = "dd/MM/yyyy";
        private const string basicDateTimeFormat = "dd/MM/yyyy HH:mm";
        
        /// <summary>
        /// Dotted variants that StringToDate accepts only in its fallback steps, so values written
        /// with dots still parse.
        /// </summary>
        private const string wrongDateOnlyFormat = "dd.MM.yyyy";
        private const string wrongDateTimeFormat = "dd.MM.yyyy HH:mm";

		/// <summary>
		/// Separates several recipient IDs or job titles packed into one SystemForward value;
		/// GetForwardToParameters splits on it when only one key matches.
		/// </summary>
		private const char forwardDelimiter = '|';
		/// <summary>
		/// Joins names in lists; GetSubjectParameters also uses its length to cut off the trailing
		/// separator.
		/// </summary>
		private const string commaDelmiter = ", ";
		/// <summary>
		/// Shown in place of a principal whose name lookup returns null.
		/// </summary>
		private const string unknownObject = "Unknown";
		
		#endregion

		#region Fields
        /// <summary>
        /// Resolved by column name in the constructor; a table without that column leaves the field
        /// null.
        /// </summary>
        private readonly DataColumn colActivityType = null;
        private readonly DataColumn colDescription = null;
        private readonly DataColumn colRichDescription = null;
        private readonly DataColumn colParamsXML = null;
        private readonly DataColumn colCreatedByJobTitle = null;
        private readonly DataColumn colEntityID = null;

		/// <summary>
		/// Human-readable text for <see cref="CreatedBy"/> field.
		/// Is <see langword="null"/> when <see cref="CreatedByName"/> property is not called, otherwise contains the 
		/// determined name.
		/// </summary>
		private string _createdByName;

		/// <summary>
		/// Human-readable text for <see cref="EntityID"/> field.
		/// Is <see langword="null"/> when <see cref="EntityTypeName"/> property is not called, otherwise contains the 
		/// determined name.
		/// </summary>
        private string _entityTypeName;

        /// <summary>
        /// Collection of notification priority by activity type.
        /// </summary>
        private static readonly Dictionary<ActivityTypeEnum, int> typeWeights;

	    /// <summary>
	    /// Correct date formats for date activities
	    /// </summary>
        private static readonly string[] basicDateFormats;
        /// <summary>
        /// All date formats, including invalid ones, used for backward compatibility
        /// </summary>
        private static readonly string[] allDateFormats;
        /// <summary>
        /// If true, Activity on the parent item in addition to subitem will be created
        /// </summary>
        private static readonly bool alwaysAddParentActivity;
		#endregion

		#region Constructors
        /// <summary>
        /// Fills the shared lookup tables once per process. A lower weight sorts first within one
        /// transaction: parent/child link changes (0), attachment changes (1), value changes (2),
        /// then user text (3). Types not in the table are not ordered by weight.
        /// </summary>
        static Activity()
        {
            typeWeights = new Dictionary<ActivityTypeEnum, int>();
            typeWeights.Add(ActivityTypeEnum.SystemTaskAddToParentForParent, 0);
            typeWeights.Add(ActivityTypeEnum.SystemTaskAddToParentForSub, 0);
            typeWeights.Add(ActivityTypeEnum.SystemTaskRemovedFromParentForParent, 0);
            typeWeights.Add(ActivityTypeEnum.SystemTaskRemovedFromParentForSub, 0);

            typeWeights.Add(ActivityTypeEnum.SystemMeetingAddToParentForParent, 0);
            typeWeights.Add(ActivityTypeEnum.SystemMeetingAddToParentForSub, 0);
            typeWeights.Add(ActivityTypeEnum.SystemMeetingRemovedFromParentForParent, 0);
            typeWeights.Add(ActivityTypeEnum.SystemMeetingRemovedFromParentForSub, 0);

            typeWeights.Add(ActivityTypeEnum.SystemAttachAdded, 1);
            typeWeights.Add(ActivityTypeEnum.SystemAttachUpdated, 1);
            typeWeights.Add(ActivityTypeEnum.SystemAttachDeleted, 1);

            typeWeights.Add(ActivityTypeEnum.SystemValuesChanged, 2);
            typeWeights.Add(ActivityTypeEnum.User, 3);

            basicDateFormats = new[]
                                    {
                                        basicDateOnlyFormat, basicDateTimeFormat
                                    };
            // The last two entries start empty and are overwritten by StringToDate with the
            // current culture's date and date-time patterns each time it reaches its second step.
            allDateFormats = new[]
                                {
                                    basicDateOnlyFormat, basicDateTimeFormat, wrongDateOnlyFormat, wrongDateTimeFormat, String.Empty, String.Empty
                                };
            // Read once. On a client it is always false; on a server it comes from the settings
            // store with false as the default. It decides which pattern and which arguments
            // SystemSubitemStatusChanged uses in ParseActivity.
            alwaysAddParentActivity = GlobalSettings.IsServer &&
                                      GlobalSettings.Logic.SettingsLogic.Read(SettingsKey.AlwaysAddParentActivity,
                                                                              false);
        }
		/// <summary>
		/// Looks each column up in row.Table once, including the created-on, created-by, delegate
		/// and timestamp columns held by the base class, so property reads need no name lookup.
		/// </summary>
		internal protected Activity(DataRow row) : base(row)
		{
			DataColumnCollection columns = row.Table.Columns;
			this.colCreatedOnField = columns["CreatedOn"];
			this.colCreatedByField = columns["CreatedBy"];
			this.colCreatedByDelegateField = columns["CreatedByDelegate"];
            this.colCreatedByJobTitle = columns["CreatedByJobTitle"];
			this.colActivityType = columns["ActivityType"];
			this.colDescription = columns["Description"];
            this.colRichDescription = columns["RichDescription"];
			this.colParamsXML = columns["ParamsXML"];
            this.colEntityID = columns["EntityID"];
			this.colTimestampField = columns["TStamp"];
        }
		#endregion

		#region Methods

        /// <summary>
        /// ID of the item this activity belongs to.
        /// </summary>
        public long DocID
        {
            // Cast straight to long: the EntityID column must hold a non-null Int64, and a DBNull
            // value makes the cast throw.
            [DebuggerNonUserCode]
            get { return (long) this.row[this.colEntityID]; }
        }

        /// <summary>
        /// Type of activity associated with entity.
        /// </summary>
		public ActivityTypeEnum ActivityType
		{
			// Unboxes the stored value directly to the enum, so the column must hold the enum's
			// underlying type; a null value throws.
			[DebuggerNonUserCode]
			get { return (ActivityTypeEnum)this.row[this.colActivityType]; }
		}

        /// <summary>
        /// Creating user's job title. Not applicable for system activities.
        /// </summary>
        public string CreatedByJobTitle
        {
            // Null in the row comes back as null here, while Description, RichDescription and
            // ParamsXML return an empty string instead.
            [DebuggerNonUserCode]
            get { return this.row.IsNull(this.colCreatedByJobTitle) ? null : (string) this.row[this.colCreatedByJobTitle]; }
            [DebuggerNonUserCode]
            set { this.row[this.colCreatedByJobTitle] = value; }
        }

        /// <summary>
        /// Plaintext form of user activity in Markdown.
        /// Not applicable for system activities.
        /// </summary>
        public string Description
        {
            [DebuggerNonUserCode]
            get { return this.row.IsNull(this.colDescription) ? String.Empty : (string) this.row[this.colDescription]; }
            [DebuggerNonUserCode]
            set { this.row[this.colDescription] = value; }
        }

        /// <summary>
        /// HTML form of user activity in Markdown generated on the server.
        /// Not applicable for system activities.
        /// </summary>
        public string RichDescription
        {
            [DebuggerNonUserCode]
            get { return this.row.IsNull(this.colRichDescription) ? String.Empty : (string) this.row[this.colRichDescription]; }
            [DebuggerNonUserCode]
            set { this.row[this.colRichDescription] = value; }
        }

        /// <summary>
        /// Parameters of this system activity.
        /// </summary>
        /// <remarks>
        /// The exact format for activity types is described in the Project Description.
        /// </remarks>
        public string ParamsXML
        {
            // Empty when null, so the SettingsCollection built in ParseActivity always receives a
            // string.
            [DebuggerNonUserCode]
            get { return this.row.IsNull(this.colParamsXML) ? String.Empty : (string) this.row[this.colParamsXML]; }
            [DebuggerNonUserCode]
            set { this.row[this.colParamsXML] = value; }
        }

		/// <summary>
		/// Composite text for the activity.
		/// </summary>
		public string ActivitySysText
		{
			// Rebuilt on every read. Set PlainText first, since the output encoding and the links
			// depend on it.
			[DebuggerNonUserCode]
			get { return ParseActivity(); }
		}

        /// <summary>
        /// User can delete the activity.
        /// </summary>
        public bool CanDelete
        {
            // True only for plain user activities, and only for the account that created them.
            [DebuggerNonUserCode]
            get { return ActivityType == ActivityTypeEnum.User && CreatedBy == Entity.AccountID; }
        }

        /// <summary>
        /// User can update the activity.
        /// </summary>
        public bool CanEdit
        {
            [DebuggerNonUserCode]
            get
            {
                // Wider than CanDelete: any type listed in HasUserText can be edited by its
                // creator.
                return HasUserText && CreatedBy == Entity.AccountID;
            }
        }

        /// <summary>
        /// <see langword="true"/> if activity contains text written by the user: user activities, forward to, task publish and authomatically changed statuses.
        /// Original user can delete or modify its activity.
        /// </summary>
        public bool HasUserText
        {
            [DebuggerNonUserCode]
            get
            {
                // Types not listed, including value changes, transfers and parent link changes,
                // return false.
                switch (ActivityType)
                {
                    case ActivityTypeEnum.User:
                    case ActivityTypeEnum.SystemForward:
                    case ActivityTypeEnum.SystemStatusDone:
                    case ActivityTypeEnum.SystemStatusCancel:
                    case ActivityTypeEnum.SystemReject:
                    case ActivityTypeEnum.SystemMeetingPublish:
                    case ActivityTypeEnum.SystemDecisionCancel:
                    case ActivityTypeEnum.SystemDecisionPublish:
                    case ActivityTypeEnum.SystemAttachAdded:
                    case ActivityTypeEnum.SystemTaskPublish:
                    case ActivityTypeEnum.SystemTaskFrozen:
                    case ActivityTypeEnum.SystemTaskCancel:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Creating user's name.
        /// </summary>
        public string CreatedByName
        {
            get
            {
                // Cached on first read, so the text keeps the encoding of job titles that
                // PlainText called for at that moment; changing PlainText later does not rebuild
                // it.
                if (_createdByName == null)
                {
                    _createdByName = GetPersonName();
                }
                return _createdByName;
            }
        }

        /// <summary>
        /// Type of the item this activity belongs to.
        /// </summary>
        public string EntityTypeName
        {
            get
            {
                // A null result, when the item is not in the cache, is not kept, so the lookup
                // repeats on each read.
                if (_entityTypeName == null)
                {
                    _entityTypeName = GetDocTypeName(DocID);
                }
                return _entityTypeName;
            }
        }

        /// <summary>
        /// Set true if you wish to output plain text.
        /// </summary>
        /// <remarks>
        /// For example to message body.
        /// </remarks>
        public bool PlainText { get; set; }

	    /// <summary>
	    /// Formats date used in activity strings.
	    /// </summary>
	    /// <param name="dateTime">The date.</param>
	    /// <param name="dateOnly">Use date only.</param>
        /// <returns>Date in the server format.</returns>
	    public static string DateToString(DateTime dateTime, bool dateOnly)
        {
            // Stored pattern only; FormatDateTime converts parsed values to the viewer's culture
            // when they are displayed.
            string pattern = dateOnly ? basicDateOnlyFormat : basicDateTimeFormat;
            string dateText;

	        // NULL_DATE yields just the "D#" prefix with no date text after it.
	        if (dateTime == NULL_DATE)
	        {
	            dateText = String.Empty;
	        }
	        else
	        {
	            dateText = dateTime.ToString(pattern, CultureInfo.InvariantCulture);
	        }

	        // The prefix marks the value as a date, so GetChangeValueParameters and the DATE key
	        // reader know to strip it and reformat what follows.
	        return Prefixes.Date + dateText;
	    }

        /// <summary>
        /// Converts <paramref name="@field"/> to human-readable text.
        /// </summary>
        public static string CreateFieldCaption(Field @field)
        {
            // Produces the same "FLD_" prefix that Prefixes.Field holds. Passed as a caption to
            // CreateParamsXML, it becomes key FLD_FLD_<id> with value FLD_<id>, and ExtractFieldID
            // later strips the prefix to get the ID back.
            return "FLD_" + @field.EntityID;
        }

		/// <summary>
		/// Parses ActivityText into relevant display
		/// </summary>
		private string ParseActivity()
		{
            // The parameter XML is parsed once here and shared by all the helper calls below; each
            // helper reads the section named after the activity type.
            SettingsCollection activity = new SettingsCollection(this.ParamsXML);

		    // Default resource key; only SystemSubitemStatusChanged replaces it.
		    string resourceKey = ActivityType.ToString();
            // The argument order in each case must match the placeholders of that type's resource
            // pattern.
            object[] extract = null;
            switch (ActivityType)
			{
				// User activities show their Markdown source text, not RichDescription.
				case ActivityTypeEnum.User:
					extract = new object[]{
                        this.Description
					};
					break;
				case ActivityTypeEnum.SystemForward:
					extract = new object[]{
                        this.CreatedByName,
                        this.EntityTypeName,
                        this.GetForwardToParameters(activity)
					};
					break;
                case ActivityTypeEnum.SystemValuesChanged:
                    extract = new object[] {
                        this.GetChangeValueParameters(activity)
                    };
					break;
                case ActivityTypeEnum.SystemTaskAddToParentForSub:
                case ActivityTypeEnum.SystemTaskRemovedFromParentForSub:
                case ActivityTypeEnum.SystemDecisionAddToParentForSub:
                case ActivityTypeEnum.SystemDecisionRemovedFromParentForSub:
                case ActivityTypeEnum.SystemMeetingAddToParentForSub:
                case ActivityTypeEnum.SystemMeetingRemovedFromParentForSub:
                    // The sub-item side gives the creator, the item type and links to the parent
                    // items; the parent-side cases below put the linked child before the item
                    // type.
                    extract = new object[] {
                        this.CreatedByName,
                        this.EntityTypeName,
                        this.GetSubjectParameters(activity, ActivityType.ToString(), Words.Parent)
                    };
                    break;
                case ActivityTypeEnum.SystemTaskAddToParentForParent:
                case ActivityTypeEnum.SystemTaskRemovedFromParentForParent:
                    extract = new object[] {
                        this.CreatedByName, 
                        this.GetSubjectParameters(activity, ActivityType.ToString(), Words.Task), 
                        this.EntityTypeName
                    };
                    break;
                case ActivityTypeEnum.SystemDecisionAddToParentForParent:
                case ActivityTypeEnum.SystemDecisionRemovedFromParentForParent:
                    extract = new object[] {
                        this.CreatedByName, 
                        this.GetSubjectParameters(activity, ActivityType.ToString(), Words.Decision),
                        this.EntityTypeName
                    };
                    break;
                case ActivityTypeEnum.SystemMeetingAddToParentForParent:
                case ActivityTypeEnum.SystemMeetingRemovedFromParentForParent:
                    extract = new object[] {
                        this.CreatedByName,
                        this.GetSubjectParameters(activity, ActivityType.ToString(), Words.Meeting),
                        this.EntityTypeName
                    };
                    break;
                case ActivityTypeEnum.SystemAttachAdded:
                case ActivityTypeEnum.SystemAttachDeleted:
                case ActivityTypeEnum.SystemAttachUpdated:
                    extract = new object[] {
                        this.CreatedByName, 
                        this.GetParameter(activity, ActivityType.ToString(), Words.Attachment)
                    };
                    break;
                case ActivityTypeEnum.SystemTransfer:
                    // Returns early with its own format call, so the missing-resource check at the
                    // end does not run for transfers.
                    return
                        string.Format(ActivityTypeResources.ResourceManager.GetString(ActivityType.ToString()), new object[]
                            {
                                this.CreatedByName, this.EntityTypeName, 
                                this.GetTransferParameters(activity, Words.From), 
                                this.GetTransferParameters(activity, Words.To)
                            });
                case ActivityTypeEnum.SystemSubitemStatusChanged:
                    // With the setting on, the key is the type name followed by the stored STATUS
                    // text, and that same resource string is also passed as the second argument.
                    // With it off, the key is the plain type name and the arguments are this
                    // item's subject and the sub-item links.
                    resourceKey = alwaysAddParentActivity ? ActivityType + GetParameter(activity, ActivityType.ToString(), Words.Status) : ActivityType.ToString();
                    extract = alwaysAddParentActivity ? new [] {
                        GetSubjectParameters(activity, ActivityType.ToString(), Words.ID),
                        ActivityTypeResources.ResourceManager.GetString(resourceKey)
                    } : new object[] {
                        GetDocSubject(DocID), 
                        GetSubjectParameters(activity, ActivityType.ToString(), Words.ID)
                    };
                    break;
                case ActivityTypeEnum.SystemUserActivityChanged:
                    extract = new object[] {
                        this.CreatedByName,
                        this.GetUserActivityChangedParameters(activity, ActivityTypeEnum.SystemUserActivityChanged.ToString(), Words.Text)
                    };
                    break;
                case ActivityTypeEnum.SystemTaskMail:
                    // Four slots: sender name, recipients, body and attachment line. Slot 3 stays
                    // null when there are no attachments, which string.Format renders as empty.
                    extract = new object[4];
                    // Uses the bare principal name, not the CreatedByName text with its job
                    // titles.
                    extract[0] = this.GetPrincipalName(this.CreatedBy);
                    // The recipient text is HTML-encoded unless plain text is wanted.
                    extract[1] = this.PlainText ? GetParameter(activity, ActivityTypeEnum.SystemTaskMail.ToString(), Words.To) : HttpUtility.HtmlEncode(GetParameter(activity, ActivityTypeEnum.SystemTaskMail.ToString(), Words.To));
                    {
                        string cc = GetParameter(activity, ActivityTypeEnum.SystemTaskMail.ToString(), Words.CC);
                        if (!string.IsNullOrEmpty(cc))
                        {
                            if (!this.PlainText)
                                cc = HttpUtility.HtmlEncode(cc);
                            // Appends the CC sentence to the recipient slot; the object slot holds
                            // a string, so += concatenates.
                            extract[1] += ". " + string.Format(ServerStrings.SystemActivityTaskMailCC, cc);
                        }
                    }
                    // An empty RichDescription gives just a line break. Otherwise plain text mode
                    // shows the Markdown source and HTML mode shows the generated HTML.
                    extract[2] = string.IsNullOrEmpty(this.RichDescription) ? GetNewLine() : (this.PlainText ? this.Description : this.RichDescription);
                    {
                        string attachments = GetParameter(activity, ActivityTypeEnum.SystemTaskMail.ToString(), Words.AttachmentList);
                        if (!string.IsNullOrEmpty(attachments))
                        {
                            if (!this.PlainText)
                                attachments = HttpUtility.HtmlEncode(attachments);
                            extract[3] = string.Format(ServerStrings.SystemActivityTaskMailAttachments,
                                                            attachments);
                        }
                    }
                    break;
                case ActivityTypeEnum.SystemVacationDueDateChanged:
                    // The stored from/to dates keep their "D#" prefix; it is removed here and the
                    // rest is shown as stored, without reparsing.
                    string from = GetParameter(activity, ActivityType.ToString(), Words.From).Replace("D#", "");
                    string to = GetParameter(activity, ActivityType.ToString(), Words.To).Replace("D#", "");
                    string text = GetParameter(activity, ActivityType.ToString(), Words.Text);
                    // The text "NOT_WORK_WEEK" is replaced by its resource, and other text is
                    // shown encoded in brackets. Missing text gives the DueVacation resource.
                    string str = string.Format(ActivityTypeResources.ResourceManager.GetString("DueDateChangedFromTo"), EncodeText(@from), EncodeText(to))
                        + " " +
                        (string.IsNullOrEmpty(text) ? ActivityTypeResources.ResourceManager.GetString("DueVacation") : "(" + (text == "NOT_WORK_WEEK" ? ActivityTypeResources.ResourceManager.GetString("NotWorkWeek") : EncodeText(text)) + ")");
                    extract = new[]
                                  {
                                      str
                                  };
			        break;
                default:
                    // Types without their own case, such as status and publish activities, get the
                    // creator name and the item type.
                    extract = new object[]{
						this.CreatedByName, 
						this.EntityTypeName
					};
					break;
			}

			string pattern = ActivityTypeResources.ResourceManager.GetString(resourceKey);
			// A type without a pattern throws instead of producing empty text, so each activity
			// type needs an entry in ActivityTypeResources.
			if(string.IsNullOrEmpty(pattern))
			{
				throw new Exception(string.Format("Failed to find resource '{0}' for activity type '{1}'.", resourceKey, ActivityType));
			}

			// Placeholders with an index beyond extract's length make string.Format throw a
			// FormatException.
			string result = string.Format(pattern, extract);

			return result;
        }

        /// <summary>
        /// Generates the pattern of author text for this selected activity.
        /// </summary>
        public string GetPersonName()
        {
            // Uses the values stored in the row; the delegate column decides whether the delegate
            // form is chosen.
            return GetPersonName(CreatedBy, CreatedByJobTitle, CreatedByDelegate);
        }
        /// <summary>
        /// Builds "name (job title)" for both the creator and the delegate, then chooses between
        /// the plain and the delegate resource pattern. The creator's title comes from the
        /// argument, stored with the activity, while the delegate's comes from the current user
        /// record. Example: createdBy 5 and delegate 0 make the delegate 5, the IDs match, and
        /// SystemActivityCreatedBy is used.
        /// </summary>
        public string GetPersonName(long createdBy, string createdByJobTitle, long createdByDelegate)
        {

            // Zero means no delegate. Treating the creator as the delegate sends the call to the
            // non-delegate pattern below.
            if (createdByDelegate == 0)
            {
                createdByDelegate = createdBy;
            }

            string createdByName = GetPrincipalName(createdBy);
            if (!String.IsNullOrEmpty(createdByJobTitle))
            {
                createdByName += String.Format(" ({0})", EncodeText(createdByJobTitle));
            }

            string createdByDelegateName = GetPrincipalName(createdByDelegate);
            string createdByDelegateJobTitle = GetUserJobTitle(createdByDelegate);
            if (!String.IsNullOrEmpty(createdByDelegateJobTitle))
            {
                createdByDelegateName += String.Format(" ({0})", EncodeText(createdByDelegateJobTitle));
            }

            string result = string.Empty;
            if (createdBy == createdByDelegate)
            {
                result = String.Format(ServerStrings.SystemActivityCreatedBy, createdByName, createdByDelegateName);
            }
            else
            {
                result = String.Format(ServerStrings.SystemActivityCreatedByDelegate, createdByName, createdByDelegateName);
            }

            return result;
        }

		/// <summary>
		/// Returns "Name (job), Name, ..." for the forward targets, with Unknown for a null name.
		/// Every target must be a numeric principal ID, since Int64.Parse throws otherwise.
		/// </summary>
		private string GetForwardToParameters(SettingsCollection activity)
		{
		    string[] to = GetParameters(activity, ActivityTypeEnum.SystemForward.ToString(), Words.To);
			string[] job = GetParameters(activity, ActivityTypeEnum.SystemForward.ToString(), Words.Job);

			// A single value may hold several entries joined by '|'; for example "12|15" becomes
			// two targets.
			if (to.Length == 1)
			{
				to = to[0].Split(forwardDelimiter);
			}
			if (job.Length == 1)
			{
				job = job[0].Split(forwardDelimiter);
			}

            string result = "";
			for (int i=0; i<to.Length; i++)
			{
                result += GetPrincipalName(Int64.Parse(to[i])) ?? unknownObject;
				// Job titles are matched to targets by position; missing or empty ones add
				// nothing.
				if (i < job.Length && job[i] != null && job[i].Length > 0)
				{
					result += " (" + EncodeText(job[i]) + ")";
				}
				if (i < to.Length-1)
				{
					result += commaDelmiter;
				}
			}
			return result;
		}

        /// <summary>
        /// sectionText is FROM or TO, and the job key is built as FROM_JOB or TO_JOB. Only the
        /// first matching value of each is used.
        /// </summary>
        private string GetTransferParameters(SettingsCollection activity, string sectionText)
        {
            long to = 0;
            string[] aTo = GetParameters(activity, ActivityTypeEnum.SystemTransfer.ToString(), sectionText);
		    string toJob;
		    if (aTo.Length != 0)
		    {
                // For a missing or non-numeric ID, to stays 0 and is looked up as such.
                Int64.TryParse(aTo[0], out to);
            }

			string[] aToJob = GetParameters(activity, ActivityTypeEnum.SystemTransfer.ToString(), sectionText + '_' + Words.Job);
            toJob = aToJob.Length == 0 ? string.Empty : aToJob[0];

			string result = string.Empty;
			result += GetPrincipalName(to) ?? unknownObject;
			if (!string.IsNullOrEmpty(toJob))
			{
                result += " (" + EncodeText(toJob) + ")";
			}

			return result;
        }

        /// <summary>
        /// Produces one line per changed field. Field keys come from the values stored under FLD_
        /// keys, and each field's old and new values from FROM_&lt;field&gt; and TO_&lt;field&gt;.
        /// At least one field must be present, because fields[0] is read before the loop.
        /// </summary>
        private string GetChangeValueParameters(SettingsCollection activity)
        {
            StringBuilder result = new StringBuilder();
            string[] fields = GetPrefixedParameters(activity, ActivityTypeEnum.SystemValuesChanged.ToString(), Prefixes.Field);
            // If the first field has no built-in caption, the whole list is treated as template
            // fields and put into the item's template order.
            bool isSortByCustomHtmlFields = String.IsNullOrEmpty(FieldNames.ResourceManager.GetString(fields[0]));
            if (isSortByCustomHtmlFields)
            {
                SortCustomFields(fields);
            }
            for (int idxField = 0; idxField < fields.Length; idxField++)
            {
                string fromValue = GetPrefixedParameter(activity, ActivityTypeEnum.SystemValuesChanged.ToString(), Prefixes.From + fields[idxField]);
                string toValue = GetPrefixedParameter(activity, ActivityTypeEnum.SystemValuesChanged.ToString(), Prefixes.To + fields[idxField]);
                // IsUnsafeField returns true for every field, so each non-empty value is
                // HTML-encoded unless PlainText is set.
                bool isUnsafeField = IsUnsafeField(fields[idxField]);

                // Empty values become the EmptyValue text before the date check, so they never
                // take the date path.
                if (string.IsNullOrEmpty(fromValue))
                {
                    fromValue = ServerStrings.EmptyValue;
                }
                else if (isUnsafeField && !PlainText)
                {
                    fromValue = HttpUtility.HtmlEncode(fromValue);
                }
                if (string.IsNullOrEmpty(toValue))
                {
                    toValue = ServerStrings.EmptyValue;
                }
                else if (isUnsafeField && !PlainText)
                {
                    toValue = HttpUtility.HtmlEncode(toValue);
                }

                // Each value is checked for the date prefix on its own, and that prefix is
                // stripped before parsing.
                if (fromValue.StartsWith(Prefixes.Date))
                {
                    string dateString = fromValue.Substring(Prefixes.Date.Length);
                    DateTime fromDateTime = StringToDate(dateString);
                    if (fromDateTime.Equals(NULL_DATE))
                    {
                        fromValue = ServerStrings.EmptyValue;
                    }
                    else
                    {
                        // The output keeps the time only if the stored text had a space, as
                        // "dd/MM/yyyy HH:mm" text does.
                        fromValue = FormatDateTime(fromDateTime, dateString);
                    }
                }
                if (toValue.StartsWith(Prefixes.Date))
                {
                    string dateString = toValue.Substring(Prefixes.Date.Length);
                    DateTime toDateTime = StringToDate(dateString);
                    if (toDateTime.Equals(NULL_DATE))
                    {
                        toValue = ServerStrings.EmptyValue;
                    }
                    else
                    {
                        toValue = FormatDateTime(toDateTime, dateString);
                    }
                }

                // Built-in fields get their caption from FieldNames. Others fall back to the
                // field's name from the cache, then to the text after "FLD_".
                string fieldCaption = FieldNames.ResourceManager.GetString(fields[idxField]);
                if (string.IsNullOrEmpty(fieldCaption))
                {
                    string fieldIDString = fields[idxField].Substring(Prefixes.Field.Length);
                    long fieldID;
                    if (long.TryParse(fieldIDString, out fieldID))
                    {
                        fieldCaption = GetFieldName(fieldID);
                        if (fieldCaption == null)
                        {
                            fieldCaption = fieldIDString;
                        }
                        else if (GetFieldDataType(fieldID) == FieldDataTypeEnum.BOOL)
                        {
                            // For BOOL fields, any value other than "True" shows as No, including
                            // EmptyValue.
                            fromValue = (fromValue.Equals(bool.TrueString))
                                            ? Captions.Yes
                                            : Captions.No;
                            toValue = (toValue.Equals(bool.TrueString))
                                          ? Captions.Yes
                                          : Captions.No;
                        }
                    }
                    else
                    {
                        fieldCaption = fieldIDString;
                    }
                }
                // A description change shows a fixed sentence without the values; the link variant
                // is used only for HTML.
                if (fields[idxField].Equals(TaskDetailsValidFields.DESCRIPTION_TEXT.ToString()))
                {
                    if (PlainText)
                    {
                        result.AppendFormat(ServerStrings.SystemActivityDescriptionChanged, CreatedByName, this.EntityTypeName);
                    }
                    else
                    {
                        result.AppendFormat(ServerStrings.SystemActivityDescriptionChangedWithLink, CreatedByName, this.EntityTypeName);
                    }
                }
                else if (fields[idxField].Equals(TaskDetailsValidFields.DATE_PLANNED_COMPLETE.ToString()))
                {
                    // The placeholder order here is creator, new value, old value.
                    result.AppendFormat(
                        ServerStrings.SystemActivityDueDateChanged,
                        CreatedByName, toValue, fromValue);
                }
                else
                {
                    if (fields[idxField].Equals(TaskDetailsValidFields.PRIORITY.ToString()))
                    {
                        // Priority values are resource keys; a value without an entry becomes null
                        // and formats as empty.
                        fromValue = PriorityEnum.ResourceManager.GetString(fromValue);
                        toValue = PriorityEnum.ResourceManager.GetString(toValue);
                    }

                    bool bToRecipients = fields[idxField].Equals(TaskDetailsValidFields.TO_RECIPIENTS.ToString());
                    bool bCCRecipients = fields[idxField].Equals(TaskDetailsValidFields.CC_RECIPIENTS.ToString());
                    if (bToRecipients || bCCRecipients)
                    {

                        // Values are compared as split by ',' before trimming, so "A,B" against
                        // "B,C" gives C added and A removed; trimming applies only to the names
                        // shown.
                        List<string> fromValueList = GetCsvList(fromValue);
                        List<string> toValueList = GetCsvList(toValue);

                        List<string> recipientsAdded = new List<string>();
                        List<string> recipientsRemoved = new List<string>();

                        foreach (string recipient in toValueList)
                        {
                            if (!fromValueList.Contains(recipient))
                            {
                                recipientsAdded.Add(recipient.Trim());
                            }
                        }
                        foreach (string recipientOld in fromValueList)
                        {
                            if (!toValueList.Contains(recipientOld))
                            {
                                recipientsRemoved.Add(recipientOld.Trim());
                            }
                        }


                        string resourceString;
                        bool bAddremove = false;
                        bool bChanged = false;

                        if (bToRecipients)
                        {
                            if (recipientsAdded.Count > 0 && recipientsRemoved.Count > 0)
                            {
                                bAddremove = true;
                                resourceString = ServerStrings.SystemActivityToAddedRemoved;
                            }
                            else if (recipientsAdded.Count > 0)
                            {
                                resourceString = ServerStrings.SystemActivityToAdded;
                            }
                            else if (recipientsRemoved.Count > 0)
                            {
                                resourceString = ServerStrings.SystemActivityToRemoved;
                            }
                            else
                            {
                                bChanged = true;
                                resourceString = ServerStrings.SystemActivityToChanged;
                            }
                        }
                        else
                        {
                            if (recipientsAdded.Count > 0 && recipientsRemoved.Count > 0)
                            {
                                bAddremove = true;
                                resourceString = ServerStrings.SystemActivityCCAddedRemoved;
                            }
                            else if (recipientsAdded.Count > 0)
                            {
                                resourceString = ServerStrings.SystemActivityCCAdded;
                            }
                            else if (recipientsRemoved.Count > 0)
                            {
                                resourceString = ServerStrings.SystemActivityCCRemoved;
                            }
                            else
                            {
                                bChanged = true;
                                resourceString = ServerStrings.SystemActivityCCChanged;
                            }

                        }


                        // With no net difference (for example, when only the order changed), the
                        // "changed" pattern gets just the creator. A one-sided change lists only
                        // that side's names.
                        if (bChanged)
                        {
                            result.AppendFormat(resourceString, CreatedByName);
                        }
                        else if (bAddremove)
                        {
                            result.AppendFormat(resourceString, CreatedByName, string.Join(commaDelmiter, recipientsAdded.ToArray()), string.Join(commaDelmiter, recipientsRemoved.ToArray()));
                        }
                        else
                        {
                            // Only one of the two lists is non-empty here, so merging them lists
                            // just the side that changed.
                            recipientsAdded.AddRange(recipientsRemoved);
                            result.AppendFormat(resourceString, CreatedByName, string.Join(commaDelmiter, recipientsAdded.ToArray()));
                            
                        }
                        
                    }
                    else
                    {
                        result.AppendFormat(ServerStrings.SystemActivityFieldChanged, fieldCaption, toValue, fromValue);
                    }
                }
                // GetUpperBound(0) is Length-1, so no line break follows the last field.
                if (idxField != fields.GetUpperBound(0))
                {
                    result.Append(Environment.NewLine);
                }
            }
            return result.ToString();
        }

		/// <summary>
		/// Returns comma-separated subjects for each stored item ID, as links to the items unless
		/// PlainText is set. IDs must be numeric, since Int64.Parse throws otherwise.
		/// </summary>
		private string GetSubjectParameters(SettingsCollection activity, string activityType, string section)
		{
			string[] aIDs = GetParameters(activity, activityType, section);

			StringBuilder result = new StringBuilder();
			for (int i = 0; i < aIDs.Length; i++)
			{
				long id = Int64.Parse(aIDs[i]);
				string title = GetDocSubject(id);
                
                // Items missing from the cache are logged and left out rather than failing the
                // whole text.
                if (title == null)
                {
                    Log.GetLog().Warn(String.Format("Document #{0} not found.", id));
                    continue;
                }

                // Subjects are HTML-encoded inside links; in plain text mode they are shown
                // unencoded.
                string link = PlainText ? title : LinkHelper.CreateItemLink(Entity.AccountID, id, HttpUtility.HtmlEncode(title), LinkTarget.Self);
                result.AppendFormat("{0}{1}", link, commaDelmiter);
			}
			if (result.Length > 0)
			{
				// Removes the separator after the last entry; with no entries the text stays
				// empty.
				result.Length -= commaDelmiter.Length;
			}

			return result.ToString();
		}

        /// <summary>
        /// Returns empty when the detail setting is off, so the pattern shows no old/new text.
        /// Otherwise only the first field's old and new values are shown, each on its own line
        /// after its label. The section name read is fixed, not taken from the activityType or
        /// section arguments.
        /// </summary>
        private string GetUserActivityChangedParameters(SettingsCollection activity, string activityType, string section)
        {
            if (!GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.UserActivityChangeDetails))
            {
                return String.Empty;
            }

            string[] fields = GetPrefixedParameters(activity, ActivityTypeEnum.SystemUserActivityChanged.ToString(), Prefixes.Field);
            string fromValue = GetPrefixedParameter(activity, ActivityTypeEnum.SystemUserActivityChanged.ToString(), Prefixes.From + fields[0]);
            string toValue = GetPrefixedParameter(activity, ActivityTypeEnum.SystemUserActivityChanged.ToString(), Prefixes.To + fields[0]);

            StringBuilder result = new StringBuilder();
            result.Append(" ");
            result.Append(ServerStrings.SystemActivityValuesChangedFrom);
            result.Append(GetNewLine());
            result.Append(EncodeText(fromValue));
            result.Append(GetNewLine());
            result.Append(ServerStrings.SystemActivityValuesChangedTo);
            result.Append(GetNewLine());
            result.Append(EncodeText(toValue));

            return result.ToString();
        }

		/// <summary>
		/// Builds value-change XML from three parallel lists of caption, old value and new value.
		/// Lists of different lengths give an empty string and no XML, and every element must be a
		/// string or the cast throws.
		/// </summary>
		public static string CreateParamsXMLFromArray(long accountID, ActivityTypeEnum activityType, ArrayList arrCaption, ArrayList arrOldValue, ArrayList arrNewValue)
		{
			if(arrCaption.Count != arrOldValue.Count || arrCaption.Count != arrNewValue.Count || arrOldValue.Count != arrNewValue.Count)
				return "";

            SettingsCollection activity = new SettingsCollection();

			for (int i=0; i < arrCaption.Count; i++)
			{
				// Each call passes one triple, so i%3 in the worker runs 0, 1, 2 for each triple,
				// and all triples land in the same collection.
				activity = CreateParamsXML(accountID, activityType, ref activity, (string)arrCaption[i], (string)arrOldValue[i], (string)arrNewValue[i]);
			}

            return activity.ToXml();
		}

        #region create Activity XML
        /// <summary>
        /// See Project Description for details on activity XML.
        /// </summary>
        public static string CreateParamsXML(long accountID, ActivityTypeEnum activityType, params object[] list)
        {
            // Starts from an empty collection and serializes it after the worker adds the
            // type-specific keys; list entries are read by position for each type.
            SettingsCollection activity = new SettingsCollection();
            activity = CreateParamsXML(accountID, activityType, ref activity, list);
            return activity.ToXml();
        }
        /// <summary>
        /// Adds keys to the section named after activityType and returns the same collection. Value
        /// changes take (caption, old, new) triples, forwards take (recipient ID, job) pairs, and
        /// most other types take a single ID or value in list[0]. Types without a case add nothing.
        /// </summary>
        private static SettingsCollection CreateParamsXML(long accountID, ActivityTypeEnum activityType, ref SettingsCollection activity, params object[] list)
        {
			switch (activityType)
			{
				case ActivityTypeEnum.SystemValuesChanged:
                case ActivityTypeEnum.SystemUserActivityChanged:
                    for (int i = 0; i < list.Length; i++)
					{
						// Example: list ("FLD_42", "a", "b") sets FLD_FLD_42 = FLD_42, FROM_FLD_42
						// = a and TO_FLD_42 = b. An empty caption skips its whole triple, because
						// the old and new steps check list[i-1] and list[i-2].
						switch (i%3)
						{
							case 0:
                                if (list[i].Equals("")) continue;
                                activity[activityType.ToString()].Set("FLD_" + list[i], list[i]);
								break;
							case 1:
                                if (list[i - 1].Equals("")) continue;
                                activity[activityType.ToString()].Set("FROM_" + list[i - 1], list[i]);
								break;
							case 2:
                                if (list[i - 2].Equals("")) continue;
                                activity[activityType.ToString()].Set("TO_" + list[i - 2], list[i]);
								break;
						}
                    }
					break;
				case ActivityTypeEnum.SystemForward:
					// Pairs are collected into two lists and each list is joined with '|'. A null
					// job becomes an empty entry, so positions stay aligned. The joined recipients
					// go under TO and the joined job titles under FROM.
					List<string> lstTo = new List<string>();
					List<string> lstJob = new List<string>();
					for (int i = 0; i < list.Length; i++)
					{
						switch (i%2)
						{
							case 0:
								lstTo.Add(list[i].ToString());
								break;
							case 1:
								lstJob.Add(list[i] == null ? "" : list[i].ToString());
								break;
						}
					}
                    activity[activityType.ToString()].Set(Words.To, string.Join(forwardDelimiter.ToString(), lstTo.ToArray()));
                    activity[activityType.ToString()].Set(Words.From, string.Join(forwardDelimiter.ToString(), lstJob.ToArray()));
					break;
				case ActivityTypeEnum.SystemStatusDone:
				case ActivityTypeEnum.SystemDecisionCancel:
                case ActivityTypeEnum.SystemTaskCancel:
					if (list.Length > 0)
					{
                        // Stored as given; the DATE key reader expects the value to start with
                        // "D#", as DateToString produces.
                        activity[activityType.ToString()].Set(Words.Date, list[0]);
					}
					break;
				case ActivityTypeEnum.SystemTaskAddToParentForSub:
                case ActivityTypeEnum.SystemTaskRemovedFromParentForSub:
                case ActivityTypeEnum.SystemDecisionAddToParentForSub:
                case ActivityTypeEnum.SystemDecisionRemovedFromParentForSub:
                case ActivityTypeEnum.SystemMeetingAddToParentForSub:
                case ActivityTypeEnum.SystemMeetingRemovedFromParentForSub:
                    // Every entry is set under the same PARENT key.
                    for (int i = 0; i < list.Length; i++)
                    {
                        activity[activityType.ToString()].Set(Words.Parent, list[i]);
                    }
                    break;
                case ActivityTypeEnum.SystemTaskAddToParentForParent:
                case ActivityTypeEnum.SystemTaskRemovedFromParentForParent:
                    if (list.Length > 0)
                    {
                        activity[activityType.ToString()].Set(Words.Task, list[0]);
                    }
                    break;
                case ActivityTypeEnum.SystemDecisionAddToParentForParent:
                case ActivityTypeEnum.SystemDecisionRemovedFromParentForParent:
                    if (list.Length > 0)
                    {
                        activity[activityType.ToString()].Set(Words.Decision, list[0]);
                    }
                    break;
                case ActivityTypeEnum.SystemMeetingAddToParentForParent:
                case ActivityTypeEnum.SystemMeetingRemovedFromParentForParent:
                    if (list.Length > 0)
                    {
                        activity[activityType.ToString()].Set(Words.Meeting, list[0]);
                    }
                    break;
                case ActivityTypeEnum.SystemAttachAdded:
				case ActivityTypeEnum.SystemAttachDeleted:
                case ActivityTypeEnum.SystemAttachUpdated:
                    if (list.Length > 0)
                    {
                        activity[activityType.ToString()].Set(Words.Attachment, list[0]);
                        // Type and ID default to 0 when they are not passed.
                        activity[activityType.ToString()].Set(Words.AttachmentType, list.Length > 1 ? list[1] : 0);
                        activity[activityType.ToString()].Set(Words.AttachmentID, list.Length > 2 ? list[2] : 0);
                    }
					break;
                case ActivityTypeEnum.SystemSubitemStatusChanged:
                    if (list.Length > 0)
                    {
                        activity[activityType.ToString()].Set(Words.ID, list[0]);
                        // list[1] is read whenever the list is non-empty, so a one-element list
                        // throws IndexOutOfRangeException.
                        activity[activityType.ToString()].Set(Words.Status, list[1]);
                    }
				    break;
                case ActivityTypeEnum.SystemTaskMail:
                    // Needs at least three entries: TO, CC and the attachment list.
                    activity[activityType.ToString()].Set(Words.To, list[0]);
                    activity[activityType.ToString()].Set(Words.CC, list[1]);
                    activity[activityType.ToString()].Set(Words.AttachmentList, list[2]);
					break;
                case ActivityTypeEnum.SystemVacationDueDateChanged:
                    activity[activityType.ToString()].Set(Words.From, list[0]);
                    activity[activityType.ToString()].Set(Words.To, list[1]);
                    activity[activityType.ToString()].Set(Words.Text, list[2]);
			        break;
                case ActivityTypeEnum.SystemInfluencingValueChanged:
                    // The first entry is the key name and the rest are joined with ','. At least
                    // one entry is required for the array size to be valid.
                    string[] fields = new string[list.Length - 1];
                    for (int i = 1; i < list.Length; i++)
                    {
                        fields[i - 1] = list[i].ToString();
                    }
                    activity[activityType.ToString()].Set(list[0].ToString(), string.Join(",", fields));
                    break;
			}

			return activity;
        }
		#endregion

		#region Read XML Activity
        /// <summary>
        /// Returns every value in the section whose key equals key, ignoring case and surrounding
        /// spaces, in the collection's enumeration order. No match gives an empty array.
        /// </summary>
        private string[] GetParameters(SettingsCollection activity, string section, string key)
		{
			ArrayList parameters = new ArrayList();
			IEnumerator keys = activity[section].Keys.GetEnumerator();
			keys.Reset();
			while (keys.MoveNext())
			{
				if (keys.Current.ToString().Trim().ToLower().Equals(key.ToLower()))
				{
                    parameters.Add(activity[section][keys.Current.ToString()]);
				}
			}

			string[] result = new string[parameters.Count];
			parameters.CopyTo(result);
			return result;
		}

        /// <summary>
        /// Returns the raw value for most keys but rewrites two of them: ATTACH becomes encoded
        /// text or a link, and DATE is reparsed and shown in the viewer's culture. A missing key
        /// gives an empty string, never null.
        /// </summary>
        private string GetParameter(SettingsCollection activity, string section, string key)
		{
            if (activity[section].ContainsKey(key.ToLower()))
			{
                string result = activity[section][key];
				if (key.Equals(Words.Attachment))
                {
                    // The encoded stored name is the result unless the link logic below replaces
                    // it.
                    result = EncodeText(result);
                    AttachmentTypeEnum attachType = AttachmentTypeEnum.NONE;
                    // Without a stored ATTACH_TYPE, the type is looked up by ATTACH_ID, and only
                    // on a server. Otherwise it stays NONE and the text stays plain.
                    if (activity[section][Words.AttachmentType] == null)
                    {
                        string attachmentIDText = activity[section][Words.AttachmentID];
                        long attachmentID;
                        if (Int64.TryParse(attachmentIDText, out attachmentID) && GlobalSettings.IsServer)
                        {
                            attachType = GetAttachmentType(attachmentID);
                        }
                    }
                    else
                    {
                        string attachmentTypeText = activity[section][Words.AttachmentType];
                        int type;
                        // An unparsable or undefined type number leaves the type as NONE.
                        if (Int32.TryParse(attachmentTypeText, out type) && Enum.IsDefined(typeof(AttachmentTypeEnum), type))
                        {
                            attachType = (AttachmentTypeEnum) type;
                        }
                    }
                    
					if (attachType != AttachmentTypeEnum.NONE)
					{
                        string attachDisplayText = activity[section][key];
						string attachmentCurrentDisplayText = null;
                        var attachmentIDText = activity[section][Words.AttachmentID];
                        long attachmentID;
						// The live display text is fetched only on a server with a numeric ID; an
						// empty live text falls back to the stored one.
						if (Int64.TryParse(attachmentIDText, out attachmentID) && GlobalSettings.IsServer)
                        {
                            attachmentCurrentDisplayText = GetAttachmentText(attachmentID);
                            if (string.IsNullOrEmpty(attachmentCurrentDisplayText))
                            {
                                attachmentCurrentDisplayText = attachDisplayText;
                            }
                        }
                        if (attachmentCurrentDisplayText != null)
                        {
                            // Links are built only for REGULAR users on a server and never for
                            // deleted attachments, whose stored name stays as plain encoded text.
                            bool isRegularUser = false;
                            if (GlobalSettings.IsServer)
                            {
                                isRegularUser = (GetUserType(Entity.UserID) == UserTypesEnum.REGULAR);
                            }
                            if (isRegularUser)
                            {
                                if (section != ActivityTypeEnum.SystemAttachDeleted.ToString())
                                {
                                    if (!string.IsNullOrEmpty(attachDisplayText) && !this.PlainText)
                                    {
                                        attachDisplayText = HttpUtility.HtmlEncode(attachDisplayText);
                                    }
                                    if (attachType == AttachmentTypeEnum.EMBEDDED)
                                    {
                                        // Embedded attachments link by user, item and attachment
                                        // ID and show the stored name; plain text mode shows just
                                        // the name.
                                        result = attachmentCurrentDisplayText == null ?  "\"" + attachDisplayText + "\"" : (this.PlainText ? attachDisplayText : LinkHelper.CreateAttachmentLink(Entity.UserID, this.DocID, attachmentID, attachDisplayText, LinkTarget.Blank));
                                    }
                                    else
                                    {
                                        string displayText = attachmentCurrentDisplayText == null
                                                                 ? attachDisplayText
                                                                 : attachmentCurrentDisplayText;
                                        // For other types, the stored text is treated as the URI
                                        // and checked by UriUtility.Validate. The link shows the
                                        // current display text, or the stored text if that is
                                        // empty.
                                        string attachUri = attachDisplayText;
                                        UriUtility.Validate(ref attachUri, true, true);
                                        if (!String.IsNullOrEmpty(displayText) && !this.PlainText)
                                        {
                                            displayText = HttpUtility.HtmlEncode(displayText);
                                        }
                                        string linkDisplayText = String.IsNullOrEmpty(displayText) ? attachDisplayText : displayText;
                                        result = this.PlainText ? linkDisplayText : LinkHelper.CreateAttachmentLink(attachUri, linkDisplayText, LinkTarget.Blank);
                                    }
                                }
                            }
                        }
                    }
				}
                else if (key.Equals(Words.Date))
                {
                    // The stored value must start with the "D#" prefix, whose length is cut off
                    // before parsing.
                    string dateString = activity[section][key].Substring(Prefixes.Date.Length);
                    DateTime dateTime = StringToDate(dateString);
                    result = FormatDateTime(dateTime, dateString);
                }
				return result;
			}
			return "";
		}

		/// <summary>
		/// Like GetParameters, but matches keys that start with the prefix, ignoring case. It
		/// returns the values, not the keys, in enumeration order.
		/// </summary>
		private string[] GetPrefixedParameters(SettingsCollection activity, string section, string prefix)
		{
			// Retrieve all parameters matching the prefix
			ArrayList parameters = new ArrayList();
			IEnumerator keys = activity[section].Keys.GetEnumerator();
			keys.Reset();
			while (keys.MoveNext())
			{
				if (keys.Current.ToString().Trim().ToLower().StartsWith(prefix.ToLower()))
				{
                    parameters.Add(activity[section][keys.Current.ToString()]);
				}
			}

			string[] result = new string[parameters.Count];
			parameters.CopyTo(result);
			return result;
		}

        /// <summary>
        /// Returns the value of the first key, in enumeration order, that starts with prefix
        /// (ignoring case), or null if none does. Because it is a prefix match, "FROM_FLD_4" also
        /// matches a key "FROM_FLD_42".
        /// </summary>
        private string GetPrefixedParameter(SettingsCollection activity, string section, string prefix)
        {
            string lowercasePrefix = prefix.ToLower();
            foreach (string key in activity[section].Keys)
            {
                if (key.Trim().ToLower().StartsWith(lowercasePrefix))
                {
                    return activity[section][key];
                }
            }
            return null;
        }
        /// <summary>
        /// Tries three rounds of exact parsing and returns the first success. If all fail, the
        /// result is what TryParseExact leaves on failure, DateTime.MinValue.
        /// </summary>
        private DateTime StringToDate(string s)
        {
            DateTime parsedDate;
            // 1. Try to parse old format of dates in activities using constant date and time formats with invariant culture.
            if (!DateTime.TryParseExact(s, basicDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
            { 
                // 2. Failed, try to parse all date formats, even invalid & current (new locations, unable to convert them), using invariant culture.
                Log.GetLog().Debug(
                    String.Format("Failed to parse '{0}' date. " +
                                  "Trying all date patterns with invariant culture.",
                                  s));
                // Updates the shared static array in place, so its last two patterns follow the
                // culture current at the time of the call.
                allDateFormats[allDateFormats.GetUpperBound(0)-1] = CultureHelper.CurrentDatePattern;
                allDateFormats[allDateFormats.GetUpperBound(0)] = CultureHelper.CurrentDateTimePattern;
                if (!DateTime.TryParseExact(s, allDateFormats, CultureInfo.InvariantCulture,
                                            DateTimeStyles.None,
                                            out parsedDate))
                {
                    Log.GetLog().Debug(
                        String.Format("Failed to parse '{0}' date. " +
                                      "Trying all date patterns with current culture.",
                                      s));
                    // 3. Failed, try to parse all date formats, including invalid & current, using current culture.
                    //    This case is high chance of mismatch of naming in the languages.
                    DateTime.TryParseExact(s, allDateFormats,
                                           CultureHelper.CurrentCulture,
                                           DateTimeStyles.None,
                                           out parsedDate);
                }
            }
            return parsedDate;
        }

        private bool DateStringContainsTime(string s)
        {
            // A space is taken to mean the text includes a time part.
            return !string.IsNullOrEmpty(s) && s.Contains(" ");
        }

        private string FormatDateTime(DateTime dateTime, string stringValue)
        {
            return FormatDateTime(dateTime, !DateStringContainsTime(stringValue));
        }

        private string FormatDateTime(DateTime dateTime, bool dateOnly)
        {
			// Output uses the current culture, unlike the invariant stored form.
			return dateTime.ToString(dateOnly ? CultureHelper.CurrentDatePattern : CultureHelper.CurrentDateTimePattern, CultureHelper.CurrentCulture);
        }

        private List<string> GetCsvList(string csv)
        {
            var result = new List<string>();
            // The EmptyValue text set earlier for empty values becomes an empty list, so every
            // entry on the other side counts as added or removed.
            if (csv != ServerStrings.EmptyValue)
                result = new List<string>(csv.Split(','));
            return result;
        }

        /// <summary>
        /// Cuts off the length of "FLD_" (four characters) and parses the rest; a non-numeric rest
        /// gives 0. The field must be at least as long as the prefix, or Substring throws.
        /// </summary>
        protected long ExtractFieldID(string field)
        {
            long fieldID;
            string fieldIDString = field.Substring(Prefixes.Field.Length);
            Int64.TryParse(fieldIDString, out fieldID);
            return fieldID;
        }

        private bool IsUnsafeField(string field)
        {
            return true;
        }
        #endregion

        private string GetNewLine()
        {
            // HTML line break unless plain text output is wanted.
            return PlainText ? Environment.NewLine : NewLine;
        }

        private string EncodeText(string value)
        {
            // Null and empty values are returned unchanged.
            return PlainText || string.IsNullOrEmpty(value) ? value : HttpUtility.HtmlEncode(value);
        }

        #region IComparable Members

        /// <summary>
        /// Orders by transaction ID when both are positive, then by type weight when both types
        /// have one, then by EntityID. Example: in one transaction, an attachment change (weight 1)
        /// sorts before a user note (weight 3). Any other argument type throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Activity)
            {
                int result;
                Activity a = (Activity)obj;
                if (a == null)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                    // Zero or negative transaction IDs skip the first two steps and compare only
                    // by EntityID.
                    if (TransactionID > 0 && a.TransactionID > 0)
                    {
                        result = TransactionID.CompareTo(a.TransactionID);
                        if (result == 0 && typeWeights.ContainsKey(ActivityType) &&
                            typeWeights.ContainsKey(a.ActivityType))
                        {
                            result = typeWeights[ActivityType].CompareTo(typeWeights[a.ActivityType]);
                        }
                    }
                    if (result == 0)
                    {
                        result = EntityID.CompareTo(a.EntityID);
                    }
                }
                return result;
            }
            else
            {
                throw new ArgumentException("Argument isn't Activity.");
            }
        }

        #endregion

        /// <summary>
        /// Cache lookups used by the text builders. Each returns null, or NONE for enum results,
        /// when the object is not cached; being virtual, they can be replaced by subclasses.
        /// </summary>
        protected virtual string GetDocSubject(long docID)
        {
            Doc doc = DocCache.GetDoc(docID);
            if (doc != null)
            {
                return doc.Subject;
            }
            return null;
        }

        protected virtual string GetDocTypeName(long docID)
        {
            Doc doc = DocCache.GetDoc(docID);
            if (doc != null)
            {
                return doc.TypeName;
            }
            return null;
        }

        protected virtual string GetPrincipalName(long principalID)
        {
            Principal principal = PrincipalCache.GetPrincipal(principalID);
            if (principal != null)
            {
                return principal.PrincipalName;
            }
            return null;
        }

        protected virtual string GetFieldName(long fieldID)
        {
            Field field = FieldCache.GetField(fieldID);
            if (field != null)
            {
                return field.Name;
            }
            return null;
        }

        protected virtual FieldDataTypeEnum GetFieldDataType(long fieldID)
        {
            Field field = FieldCache.GetField(fieldID);
            if (field != null)
            {
                return field.DataType;
            }
            return FieldDataTypeEnum.NONE;
        }

        protected virtual AttachmentTypeEnum GetAttachmentType(long attachmentID)
        {
            Attachment attachment = AttachmentCache.GetAttachment(attachmentID);
            if (attachment != null)
            {
                return attachment.AttachType;
            }
            return AttachmentTypeEnum.NONE;
        }

        protected virtual string GetAttachmentText(long attachmentID)
        {
            Attachment attachment = AttachmentCache.GetAttachment(attachmentID);
            if (attachment != null)
            {
                return attachment.DisplayText;
            }
            return null;
        }

        protected virtual UserTypesEnum GetUserType(long userID)
        {
            // A principal that is not a User yields NONE, so GetParameter treats it as not
            // REGULAR.
            User user = PrincipalCache.GetPrincipal(userID) as User;
            if (user != null)
            {
                return user.UserType;
            }
            return UserTypesEnum.NONE;
        }

        protected virtual string GetUserJobTitle(long userID)
        {
            // A principal that is not a User yields null, so no job title is added.
            User user = PrincipalCache.GetPrincipal(userID) as User;
            if (user != null)
            {
                return user.JobTitle;
            }
            return null;
        }

        /// <summary>
        /// Reorders the field keys in place to follow the SortIndex of the fields in the item's
        /// custom template. Fields that have no template field follow the sorted ones, in their
        /// own order.
        /// </summary>
        protected virtual void SortCustomFields(string[] fields)
        {
            Doc doc = DocCache.GetDoc(this.DocID);
            // Assumes both the item and its custom template are found in the caches.
            Template template = TemplateCache.GetTemplate(doc.CustomTemplateID);
            SortedDictionary<float, string> sortedByIndex = new SortedDictionary<float, string>();
            List<string> unsortedFields = new List<string>();
            for (int idxField = 0; idxField < fields.Length; idxField++)
            {
                long fieldID = ExtractFieldID(fields[idxField]);
                TemplateField templateField = template.TemplateFieldByID(fieldID);
                if (templateField != null)
                {
                    // Equal sort indexes are moved up by 1/Count until a free slot is found; with
                    // three entries and index 2 taken, it tries 2.333. Count is at least one
                    // whenever a key already exists, so there is no division by zero.
                    float index = templateField.SortIndex;
                    while (sortedByIndex.ContainsKey(index)) index += 1f / sortedByIndex.Count;
                    sortedByIndex.Add(index, fields[idxField]);
                }
                else
                {
                    unsortedFields.Add(fields[idxField]);
                }
            }
            // Sorted fields are written to the start of the array and unmatched ones after them in
            // their own order; the array length does not change.
            sortedByIndex.Values.CopyTo(fields, 0);
            unsortedFields.CopyTo(fields, sortedByIndex.Count);
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Key names in the parameter XML, shared by the writer and the reader; renaming one stops
        /// stored activities from being read.
        /// </summary>
        public sealed class Words
        {
            public const string SkippedID = "SKIPPED_ID";
            public const string Parent = "PARENT";
            public const string Task = "TASK";
            public const string Decision = "DECISION";
            public const string Meeting = "MEETING";
            public const string Text = "TEXT";
            public const string Attachment = "ATTACH";
            public const string AttachmentList = "ATTACH_LIST";
            public const string AttachmentID = "ATTACH_ID";
            public const string AttachmentType = "ATTACH_TYPE";
            public const string From = "FROM";
            public const string To = "TO";
            public const string CC = "CC";
            public const string Job = "JOB";
            public const string Date = "DATE";
            public const string ID = "ID";
            public const string Status = "STATUS";
        }

        /// <summary>
        /// "D#" marks date values, "FLD_" marks field keys, and FROM_ and TO_ mark a field's old
        /// and new values.
        /// </summary>
        public sealed class Prefixes
        {
            public const string Date = "D#";
            public const string Field = "FLD_";
            public const string From = Words.From + "_";
            public const string To = Words.To + "_";
        }

        /// <summary>
        /// Suffix for transfer job keys; it is the same text GetTransferParameters builds from
        /// sectionText.
        /// </summary>
        public sealed class Suffixes
        {
            public const string Job = "_" + Words.Job;
        }

        #endregion
    }
}
