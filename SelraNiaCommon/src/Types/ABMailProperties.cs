/*
 * Gathers the string keys under which mail item properties are stored and looked up, so every
 * producer and reader of those properties shares one spelling for each key; the class holds only
 * constants and has no instance state.
 */
namespace SelraNia.Common.Types
{
    /// <summary>
    /// Container that defines mail items properties
    /// </summary>
    public sealed class ABMailProperties
    {
        #region Public Fields

        /// <summary>
        /// These are const fields, so their values are copied into every calling assembly at
        /// compile time; a changed value takes effect elsewhere only after those assemblies are
        /// rebuilt.
        /// </summary>
        public const string CustomFields = "CustomFields";

        /// <summary>
        /// Every key string is identical to its field name; ID and ABMID are separate keys, as are
        /// UserID, FromUser and CreatedBy, so one cannot stand in for another.
        /// </summary>
        public const string ABACTIONS = "ABACTIONS";
        public const string ABMID = "ABMID";
        public const string ABTYPE = "ABTYPE";
        public const string UserID = "UserID";
        public const string TimeStamp = "TimeStamp";
        public const string ABXML = "ABXML";
        public const string IsFavorite = "IsFavorite";
        public const string CreatedOn = "CreatedOn";
        public const string PublishedDate = "PublishedDate";
        public const string StartDate = "StartDate";
        public const string ModifiedOn = "ModifiedOn";
        public const string DeletionDate = "DeletionDate";
        public const string StatusDate = "StatusDate";
        public const string FromUser = "FromUser";
        public const string ModifiedBy = "ModifiedBy";
        public const string CreatedBy = "CreatedBy";
        public const string CreateByDelegate = "CreateByDelegate";
        public const string ID = "ID";    
        public const string TypeValue = "TypeValue";
        public const string TypeCaption = "TypeCaption";
        public const string AppearsIn = "AppearsIn";
        public const string CustomTemplateName = "CustomTemplateName";
        public const string StatusValue = "StatusValue";
        public const string StatusCaption = "StatusCaption";
        public const string UserStatusValue = "UserStatusValue";
        public const string UserStatusCaption = "UserStatusCaption";
        public const string Recipients = "Recipients";
        public const string Viewers = "Viewers";
        public const string OriginalDueDate = "OriginalDueDate";
        public const string CompletionDate = "CompletionDate";
        public const string DueDate = "DueDate";
        public const string DecidedBy = "DecidedBy";
        public const string DecidedOn = "DecidedOn";
        public const string Participants = "Participants";
        public const string Absents = "Absents";
        public const string MinutedBy = "MinutedBy";
        public const string Agenda = "Agenda";
        public const string ScratchPad = "ScratchPad";
        public const string EndDate = "EndDate";

        #endregion
    }
}
