/*
 * Holds string constants used by meeting code: Word file extensions, a template extension, an
 * attachment file name, protection password values and several names.
 */
namespace SelraNia.Common.Meeting
{
    public static class MeetingConstants
    {
        public const string DocumentHiddenAttachmentFileName = "DocumentFile";
        public const string Word2003Extension = "doc";
        public const string Word2007Extension = "docx";
        public const string WordTemplateStart = ".dot";
        public const string ProtectionPassword = ""; // empty string
        /// <summary>
        /// Kept as static readonly rather than const because C# constants cannot be arrays.
        /// </summary>
        public static readonly string[] PossibleProtectionPasswords = new[] { "", "<protection-password>" };
        public const string RootLanguageFormatFolder = "RootFormatFolder";
        public const string Offline = "Offline";
        public const string CreatorName = "CREATOR";
        public const string TypeName = "TYPE";
    }
}
