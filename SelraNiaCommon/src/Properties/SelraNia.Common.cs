/*
 * Collects shared helpers for the SelraNia assemblies: read-only application settings whose
 * defaults are paths under %CommonProgramFiles% or stored member names, lazy access to embedded
 * resources, random temporary file names, a reflection property copier, path expansion that falls
 * back to the (x86) program folders, a process-wide descending key source, a lookup of the server
 * registry key, a dictionary inverted from values to key lists, internet-shortcut reading and
 * writing, and a credential check run over a loopback socket. The path settings keep their
 * variables unexpanded, and EnvironmentVariableUtility.ExpandPath is the piece here that turns
 * such text into an existing file or folder. Static state lives in the settings singleton, the
 * cached ResourceManager, TempFile's locked Random and GeneralFactory's interlocked counter. The
 * other static helpers keep nothing between calls.
 */
#pragma warning disable 1591

namespace SelraNia.Common.Properties {
    using System;
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Diagnostics;
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0" +
        ".0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// The single shared instance is wrapped by ApplicationSettingsBase.Synchronized, so reads
        /// through Default from several threads go through one synchronized object.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Application-scoped settings have getters only. Each value comes from the application's
        /// configuration file, or from the DefaultSettingValue attribute when the file has no
        /// entry. The stored text keeps %CommonProgramFiles% unexpanded, so callers must expand it,
        /// for example with EnvironmentVariableUtility.ExpandPath, before opening the file.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%CommonProgramFiles%\\SelraNia\\Report\\Fields.xml")]
        public string ReportFieldsConfigPath {
            get {
                return ((string)(this["ReportFieldsConfigPath"]));
            }
        }
        
        /// <summary>
        /// This default ends with a backslash, so it names a folder. ExpandPath sees an empty file
        /// name for it and checks Directory.Exists instead of File.Exists.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%CommonProgramFiles%\\SelraNia\\Report\\")]
        public string ReportTransformsPath {
            get {
                return ((string)(this["ReportTransformsPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%CommonProgramFiles%\\SelraNia\\Preview\\Email.xslt")]
        public string PreviewTransformPath {
            get {
                return ((string)(this["PreviewTransformPath"]));
            }
        }
        
        /// <summary>
        /// Marked as a connection-string setting, so the settings provider reads it from the
        /// connectionStrings section of the configuration rather than from applicationSettings. The
        /// default uses a local server with Windows integrated authentication.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=localhost;Initial Catalog=ABNG;Integrated Security=True")]
        public string ABNGConnectionString {
            get {
                return ((string)(this["ABNGConnectionString"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%CommonProgramFiles%\\SelraNia\\Preview\\WordReportActivities.xslt")]
        public string WordActivitiesPreviewTransformPath {
            get {
                return ((string)(this["WordActivitiesPreviewTransformPath"]));
            }
        }
        
        /// <summary>
        /// This and the following settings up to MeetingMetaDataMemberName hold plain names rather
        /// than paths, so their values need no expansion. Changing one in configuration changes the
        /// name that every reader of Settings.Default gets.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BaseDotFileName")]
        public string BaseDotFileNameMemberName {
            get {
                return ((string)(this["BaseDotFileNameMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocsString")]
        public string DocsMemberName {
            get {
                return ((string)(this["DocsMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocumentSavedByUser")]
        public string DocumentSavedByUserMemberName {
            get {
                return ((string)(this["DocumentSavedByUserMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("IsStatusReport")]
        public string IsStatusReportMemberName {
            get {
                return ((string)(this["IsStatusReportMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MeetingDocID")]
        public string MeetingDocIDMemberName {
            get {
                return ((string)(this["MeetingDocIDMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PresetTemplateID")]
        public string PresetTemplateIDMemberName {
            get {
                return ((string)(this["PresetTemplateIDMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("UserID")]
        public string UserIDMemberName {
            get {
                return ((string)(this["UserIDMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Docs")]
        public string DocsOldMemberName {
            get {
                return ((string)(this["DocsOldMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocIdToGuidDictionary_Guids")]
        public string DocIdToGuidDictionary_GuidsMemberName {
            get {
                return ((string)(this["DocIdToGuidDictionary_GuidsMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocIdToGuidDictionary_DocIds")]
        public string DocIdToGuidDictionary_DocIDsMemberName {
            get {
                return ((string)(this["DocIdToGuidDictionary_DocIDsMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DocIdToGuidDictionary")]
        public string DocIdToGuidDictionaryMemberName {
            get {
                return ((string)(this["DocIdToGuidDictionaryMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MetaDataString")]
        public string MeetingMetaDataMemberName {
            get {
                return ((string)(this["MeetingMetaDataMemberName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%CommonProgramFiles%\\SelraNia\\Preview\\QADE.xslt")]
        public string PreviewQADETransformPath {
            get {
                return ((string)(this["PreviewQADETransformPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%CommonProgramFiles%\\SelraNia\\Preview\\WebUI.xslt")]
        public string PreviewWebUITransformPath {
            get {
                return ((string)(this["PreviewWebUITransformPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%CommonProgramFiles%\\SelraNia\\Preview\\WebUIQADE.xslt")]
        public string PreviewWebUIQADETransformPath {
            get {
                return ((string)(this["PreviewWebUIQADETransformPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%CommonProgramFiles%\\SelraNia\\Preview\\EditableEmail.xslt")]
        public string EditablePreviewTransformPath {
            get {
                return ((string)(this["EditablePreviewTransformPath"]));
            }
        }
    }
}

namespace SelraNia.Common.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Built on first use by the ResourceManager property and reused afterwards. Two threads
        /// making the first read at the same moment may each build a manager, but both managers
        /// look up the same resources.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// This stays null until Culture is set, and a null culture makes each lookup use the
        /// current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The base name must match this assembly's embedded .resources name. If the
                // namespace or the .resx is renamed without updating it, every lookup below throws
                // MissingManifestResourceException.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.Common.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static byte[] DatabaseTemlate {
            get {
                // GetObject returns null for a name it cannot find, and the cast then gives null
                // instead of throwing. A stored value of another type makes the cast throw
                // InvalidCastException.
                object obj = ResourceManager.GetObject("DatabaseTemlate", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string DuplicationSuspects {
            get {
                // Looks up the string for resourceCulture and falls back through the parent
                // cultures to the neutral resources, returning null if no culture has it.
                return ResourceManager.GetString("DuplicationSuspects", resourceCulture);
            }
        }
        
        internal static byte[] Users {
            get {
                // Follows the same pattern as DatabaseTemlate: a missing resource yields null, and
                // a resource that is not a byte array makes the cast throw.
                object obj = ResourceManager.GetObject("Users", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
namespace SelraNia.Common.ReportService {
    using System;
    
    
    /// <summary>
    ///Utility class to manage the temporary files like database files and Report xslt files
    ///</summary>
    public class TempFile {
        
        // Smallest file number used
        private const int FILE_NUMBER_MIN = 1;
        
        // Largest file number which system support
        private const int FILE_NUMBER_MAX = 999;
        
        // The Mask of file number which concate to file name using String.Format also need to
        // define FILE_NAME_MASK
        private const string FILE_NUMBER_MASK = "000";
        
        // The file name pattern of the file. If the name evolution is needed should recompile
        // this class and add the corresponding logic. The complicity and risk is acceptable.
        private const string FILE_NAME_MASK = "AB{0}.{1}";
        
        /// <summary>
        /// One generator is shared by all callers. Random is not thread-safe, so
        /// GetNextTempFilePath locks on this instance for each draw.
        /// </summary>
        private static readonly System.Random random = new System.Random();
        
        /// <summary>
        /// Get the local cache path to store the report database or related xslt files.
        /// </summary>
        public static string GetPath(string extension) {
            // The extension is passed without a dot because FILE_NAME_MASK already places one, so
            // GetPath("xslt") gives a name such as <temp>\AB042.xslt. No file is created, and
            // another process can still take the name before the caller writes to it.
            return GetTempFilePath(extension);
        }
        
        /// <summary>
        /// Build the local cache file name by volunteer and checking the uniqueness
        /// </summary>
        private static string GetTempFilePath(string extension) {
            // GetTempPath returns the current user's temporary folder with a trailing separator,
            // and Path.Combine joins the file name onto it.
            string suggestPath = System.IO.Path.GetTempPath();
            // The loop replaces this first candidate on its first pass. It then draws up to
            // FILE_NUMBER_MAX names and stops at the first one with no existing file. If every
            // draw hits an existing file, the last name drawn is returned even though that file
            // exists.
            string tempFileName = GetNextTempFilePath(suggestPath, extension);
            // Make sure File does not exist 
            for (int i = 1; i <= FILE_NUMBER_MAX; i++) {
                tempFileName = GetNextTempFilePath(suggestPath, extension);
                if (!System.IO.File.Exists(tempFileName)) {
                    break;
                }
            }
            return tempFileName;
        }
        
        /// <summary>
        /// Volunteer the file name for the next possible cache file
        /// </summary>
        private static string GetNextTempFilePath(string folder, string extension) {
            // Generate a random file number to select the file name of the cache file
            int iFileNumber;
            lock (random) {
                // The upper bound of Next is exclusive, so the number runs from 1 to 998.
                // ToString("000") pads it to three digits, so 7 becomes "007" and, with extension
                // "xslt", the name becomes "AB007.xslt".
                iFileNumber = random.Next(FILE_NUMBER_MIN, FILE_NUMBER_MAX);
            }
            // Volunteer the file name
            string tempFile = string.Format(FILE_NAME_MASK, iFileNumber.ToString(FILE_NUMBER_MASK), extension);
            // Return file name with path
            return System.IO.Path.Combine(folder, tempFile);
        }
    }
}

namespace SelraNia.Common.Offline {
    using System;
    
    
    /// <summary>
    ///This data mainpulation class.
    ///</summary>
    public class QueueEntry {
        
        /// <summary>This field stores the userID.</summary>
        private long userID;
        
        /// <summary>This field stores the delegateID.</summary>
        private long delegateID;
        
        /// <summary>This field stores the entityID.</summary>
        private long entityID;
        
        /// <summary>
        /// The property gets and sets this same array reference, so a change made through one
        /// holder of the entry is seen by every other holder.
        /// </summary>
        private byte[] array;
        
        /// <summary>
        /// The ID properties are plain get/set pairs with no checks, so any long, including zero or
        /// a negative value, is accepted.
        /// </summary>
        public long UserID {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.userID;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set {
                this.userID = value;
            }
        }
        
        public long DelegateID {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.delegateID;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set {
                this.delegateID = value;
            }
        }
        
        public long EntityID {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.entityID;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set {
                this.entityID = value;
            }
        }
        
        public byte[] Array {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.array;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set {
                this.array = value;
            }
        }
    }
}

namespace SelraNia.Common.ThirdPartyLicenses {
    using System;
    using System.IO;
    using System.Reflection;
    
    
    /// <summary>
    /// Each read opens a new stream over the license file embedded in this assembly, and the caller
    /// owns and should dispose that stream. GetManifestResourceStream returns null when no resource
    /// has exactly this name, so renaming the namespace or the file breaks the lookup.
    /// </summary>
    public static class ThirdPartyLicenses {
        public static Stream AsposeWordsLicense {
            get {
                Assembly assembly = Assembly.GetExecutingAssembly();
                return (assembly.GetManifestResourceStream("SelraNia.Common.ThirdPartyLicenses.Aspose.Words.lic"));
            }
        }
    }
}

namespace SelraNia.Common.Utilities {
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    
    
    public static class ClassUtil {
        /// <summary>
        /// Copies every public instance property that dest can write and source can read, matching
        /// names case-insensitively, so a source property "id" fills a dest property "ID".
        /// Properties present on only one side are skipped. Values are handed over as they are, so
        /// reference-type values end up shared by both objects. A null source or dest throws
        /// NullReferenceException at GetType, and a value the dest property cannot take makes
        /// SetValue throw ArgumentException.
        /// </summary>
        public static void CopyProperties(object source, object dest) {
            Type sourceType = source.GetType();
            Type destType = dest.GetType();
            PropertyInfo[] sourceProperties = sourceType.GetProperties((BindingFlags.Instance | BindingFlags.Public));
            PropertyInfo[] destProperties = destType.GetProperties((BindingFlags.Instance | BindingFlags.Public));
            foreach (PropertyInfo destProperty in destProperties) {
                if (destProperty.CanWrite) {
                    // This is a linear search for each destination property, so the work grows as
                    // the source count times the destination count.
                    PropertyInfo sourceProperty = FindPropertyByName(sourceProperties, destProperty.Name);
                    if (((sourceProperty != null) 
                                && sourceProperty.CanRead)) {
                        object sourceValue = sourceProperty.GetValue(source, null);
                        destProperty.SetValue(dest, sourceValue, null);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the first case-insensitive match, so when two source properties differ only by
        /// case, the one earlier in the array wins. Returns null when nothing matches. An empty
        /// name throws, but property names from reflection are never empty.
        /// </summary>
        private static PropertyInfo FindPropertyByName(PropertyInfo[] properties, string name) {
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentNullException("name");
            }
            foreach (PropertyInfo property in properties) {
                if (property.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)) {
                    return property;
                }
            }
            return null;
        }
    }
    
    public static class EnvironmentVariableUtility {
        
        public const string VAR_PROGRAM_FILES = "%ProgramFiles%";
        
        public const string VAR_COMMON_PROGRAM_FILES = "%CommonProgramFiles%";
        
        public const string VAR_PROGRAM_FILES_X86 = "%ProgramFiles(x86)%";
        
        public const string VAR_COMMON_PROGRAM_FILES_X86 = "%CommonProgramFiles(x86)%";
        
        /// <summary>
        /// Expands environment variables and returns the path only if that file or folder exists.
        /// Otherwise it retries once with %ProgramFiles% and %CommonProgramFiles% swapped for their
        /// (x86) forms. When neither attempt finds anything, it returns null with exists set to
        /// false, so callers must check one or the other.
        /// </summary>
        public static string ExpandPath(string path, out bool exists) {
            return ExpandPath(path, out exists, true);
        }
        
        private static string ExpandPath(string path, out bool exists, bool tryReplaceVars) {
            exists = false;
            // Variables that are not defined stay in the text unchanged, so such a path simply
            // fails the existence check below.
            string fullpath = System.Environment.ExpandEnvironmentVariables(path);
            // A path ending in a separator has an empty file name and is checked as a folder. Any
            // other path is checked as a file, so a folder written without a trailing separator
            // counts as missing.
            if ((System.IO.Path.GetFileName(fullpath).Length > 0)) {
                exists = System.IO.File.Exists(fullpath);
            }
            else {
                exists = System.IO.Directory.Exists(fullpath);
            }
            if (exists) {
                return fullpath;
            }
            // "%ProgramFiles%" never matches inside "%CommonProgramFiles%", because the percent
            // sign must come directly before "ProgramFiles", so each line swaps only its own
            // variable. Example: "%CommonProgramFiles%\SelraNia\Preview\Email.xslt" is retried as
            // "%CommonProgramFiles(x86)%\SelraNia\Preview\Email.xslt".
            if (tryReplaceVars) {
                // Paths without %env vars on x64 systems resolve to c:\program files (x86)... (missing 64 bit versions)
                path = ReplaceVar(path, VAR_PROGRAM_FILES, VAR_PROGRAM_FILES_X86);
                path = ReplaceVar(path, VAR_COMMON_PROGRAM_FILES, VAR_COMMON_PROGRAM_FILES_X86);
                // The second call passes false, so the recursion stops after one retry. A path
                // containing neither variable is retried unchanged and fails again, giving null.
                return ExpandPath(path, out exists, false);
            }
            return null;
        }
        
        private static string ReplaceVar(string path, string oldVar, string newVar) {
            // Finds the variable case-insensitively, then copies out the spelling actually used in
            // path. For "%commonprogramfiles%\x" the match is at index 0, and the lower-case text
            // is what gets replaced. String.Replace is case-sensitive and replaces every
            // occurrence of that exact spelling, while other spellings of the same variable stay
            // as they are.
            int varIndex = path.ToUpper().IndexOf(oldVar.ToUpper());
            if ((varIndex >= 0)) {
                string oldVarFound = path.Substring(varIndex, oldVar.Length);
                path = path.Replace(oldVarFound, newVar);
            }
            return path;
        }
    }
    
    /// <summary>
    /// Static fields are initialized in text order, so _random must stay above _lastKey. If the two
    /// were reversed, _lastKey's initializer would find a null generator and the type would fail to
    /// initialize.
    /// </summary>
    public static class GeneralFactory {
        
        /// <summary>
        /// Seeded from a new GUID, so processes started at the same time still get different
        /// sequences.
        /// </summary>
        private static System.Random _random = new System.Random(System.Guid.NewGuid().GetHashCode());
        
        /// <summary>
        /// Each process starts at its own random negative key and counts down from there.
        /// </summary>
        private static long _lastKey = -_random.Next(1, int.MaxValue);
        
        /// <summary>
        /// The starting value lies between -2147483646 and -1, because the upper bound of Next is
        /// exclusive. Interlocked.Decrement lowers and reads the counter in one atomic step, so
        /// threads calling at the same time each get a distinct key. With a start of -500, calls
        /// return -501, then -502, and so on.
        /// </summary>
        public static long NextKey() {
            // Every call gives the next lower key, so no key repeats within the process and every
            // key is negative.
            return System.Threading.Interlocked.Decrement(ref _lastKey);
        }
    }
    
    public static class RegistryHelper {
        
        private const string SERVER_KEY = "SOFTWARE\\SelraNia\\SelraNia Server";
        
        private const string SERVER_KEY_WOW6432 = "SOFTWARE\\Wow6432Node\\SelraNia\\SelraNia Server";
        
        /// <summary>
        /// Tries the plain path under HKEY_LOCAL_MACHINE first, then the Wow6432Node path used for
        /// 32-bit entries on 64-bit Windows, and returns null when neither exists. OpenSubKey with
        /// one argument opens the key read-only, and the caller owns the returned key and should
        /// dispose it.
        /// </summary>
        public static Microsoft.Win32.RegistryKey GetServerKey() {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SERVER_KEY);
            if ((key == null)) {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SERVER_KEY_WOW6432);
            }
            return key;
        }
    }
    
    /// <summary>
    /// Inverts a dictionary: each original value becomes a key whose list holds every original key
    /// that mapped to it, so {1:"a", 2:"a", 3:"b"} becomes {"a":[1,2], "b":[3]}. The optional
    /// comparer applies only to the TValue keys, while membership in each list uses List.Contains
    /// with default TKey equality. Lists are stored and handed out by reference, so editing one
    /// obtained from the indexer, TryGetValue, Values or enumeration changes this dictionary.
    /// </summary>
    public class ReverseDictionary<TKey, TValue> : System.Collections.Generic.IDictionary<TValue, System.Collections.Generic.List<TKey>>, System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<TValue, System.Collections.Generic.List<TKey>>>, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TValue, System.Collections.Generic.List<TKey>>>, System.Collections.IEnumerable {
        
        private System.Collections.Generic.Dictionary<TValue, System.Collections.Generic.List<TKey>> _values;
        
        public ReverseDictionary() : 
                this(null, null) {
        }
        
        public ReverseDictionary(System.Collections.Generic.IEqualityComparer<TValue> equalityComparer) : 
                this(null, equalityComparer) {
        }
        
        public ReverseDictionary(System.Collections.Generic.Dictionary<TKey, TValue> dictionary) : 
                this(dictionary, null) {
        }
        
        /// <summary>
        /// A null comparer gives default TValue equality. A null dictionary leaves the result
        /// empty. Each source pair goes through Add(KeyValuePair&lt;TKey,TValue&gt;), so keys are
        /// grouped exactly as later single adds would group them.
        /// </summary>
        public ReverseDictionary(System.Collections.Generic.Dictionary<TKey, TValue> dictionary, System.Collections.Generic.IEqualityComparer<TValue> equalityComparer) {
            if ((equalityComparer == null)) {
                this._values = new System.Collections.Generic.Dictionary<TValue, System.Collections.Generic.List<TKey>>();
            }
            else {
                this._values = new System.Collections.Generic.Dictionary<TValue, System.Collections.Generic.List<TKey>>(equalityComparer);
            }
            if ((dictionary == null)) {
                return;
            }
            foreach (System.Collections.Generic.KeyValuePair<TKey, TValue> pair in dictionary) {
                this.Add(pair);
            }
        }
        
        /// <summary>
        /// Creates an empty list the first time a value is seen, then appends the key only if it is
        /// not already there. Adding the same pair twice therefore leaves one entry in the list.
        /// </summary>
        public void Add(TKey originalKey, TValue originalValue) {
            if ((this._values.ContainsKey(originalValue) == false)) {
                this._values.Add(originalValue, new System.Collections.Generic.List<TKey>());
            }
            System.Collections.Generic.List<TKey> values = this._values[originalValue];
            if ((values.Contains(originalKey) == false)) {
                values.Add(originalKey);
            }
        }
        
        public void Add(System.Collections.Generic.KeyValuePair<TKey, TValue> pair) {
            this.Add(pair.Key, pair.Value);
        }
        
        /// <summary>
        /// For a new key, the caller's list instance itself is stored, including any duplicates it
        /// holds, so later changes to that list show here. For an existing key, only the missing
        /// items are merged into the stored list, and the caller's list is left untouched. A null
        /// list for an existing key throws NullReferenceException in the loop.
        /// </summary>
        public void Add(TValue key, System.Collections.Generic.List<TKey> values) {
            if ((this._values.ContainsKey(key) == false)) {
                this._values.Add(key, values);
            }
            else {
                System.Collections.Generic.List<TKey> items = this._values[key];
                foreach (TKey k in values) {
                    if ((items.Contains(k) == false)) {
                        items.Add(k);
                    }
                }
            }
        }
        
        public bool ContainsKey(TValue key) {
            return this._values.ContainsKey(key);
        }
        
        /// <summary>
        /// Keys and Values are live views of the inner dictionary, so they reflect later adds and
        /// removes.
        /// </summary>
        public System.Collections.Generic.ICollection<TValue> Keys {
            get {
                return this._values.Keys;
            }
        }
        
        /// <summary>
        /// Removes the whole entry with all of its keys, unlike the pair overload, which removes
        /// only the listed keys.
        /// </summary>
        public bool Remove(TValue key) {
            return this._values.Remove(key);
        }
        
        public bool TryGetValue(TValue key, out System.Collections.Generic.List<TKey> value) {
            return this._values.TryGetValue(key, out value);
        }
        
        public System.Collections.Generic.ICollection<System.Collections.Generic.List<TKey>> Values {
            get {
                return this._values.Values;
            }
        }
        
        /// <summary>
        /// Setting replaces the whole list without merging, unlike Add. Reading a missing key
        /// throws KeyNotFoundException.
        /// </summary>
        public System.Collections.Generic.List<TKey> this[TValue key] {
            get {
                return this._values[key];
            }
            set {
                this._values[key] = value;
            }
        }
        
        /// <summary>
        /// Both branches behave like Add(TValue, List&lt;TKey&gt;): a new key stores the given list
        /// instance, and an existing key merges in the missing items.
        /// </summary>
        public void Add(System.Collections.Generic.KeyValuePair<TValue, System.Collections.Generic.List<TKey>> item) {
            if ((this._values.ContainsKey(item.Key) == false)) {
                this._values.Add(item.Key, item.Value);
            }
            else {
                this.Add(item.Key, item.Value);
            }
        }
        
        public void Clear() {
            this._values.Clear();
        }
        
        /// <summary>
        /// Returns true when the key exists and its list holds every item of item.Value, even if
        /// the stored list holds more. An empty item.Value gives true for any existing key.
        /// </summary>
        public bool Contains(System.Collections.Generic.KeyValuePair<TValue, System.Collections.Generic.List<TKey>> item) {
            if ((this._values.ContainsKey(item.Key) == false)) {
                return false;
            }
            System.Collections.Generic.List<TKey> values = this._values[item.Key];
            foreach (TKey k in item.Value) {
                if ((values.Contains(k) == false)) {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Writes pairs in enumeration order starting at arrayIndex. An array too short for all
        /// pairs throws IndexOutOfRangeException partway through, with the earlier slots already
        /// written.
        /// </summary>
        public void CopyTo(System.Collections.Generic.KeyValuePair<TValue, System.Collections.Generic.List<TKey>>[] array, int arrayIndex) {
            foreach (System.Collections.Generic.KeyValuePair<TValue, System.Collections.Generic.List<TKey>> pair in this._values) {
                array[arrayIndex++] = pair;
            }
        }
        
        public int Count {
            get {
                return this._values.Count;
            }
        }
        
        public bool IsReadOnly {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Removes only the listed keys and drops the entry once its list becomes empty. It returns
        /// true in every case, including when the key was missing or none of the listed items were
        /// present.
        /// </summary>
        public bool Remove(System.Collections.Generic.KeyValuePair<TValue, System.Collections.Generic.List<TKey>> item) {
            if ((this._values.ContainsKey(item.Key) == false)) {
                return true;
            }
            System.Collections.Generic.List<TKey> values = this._values[item.Key];
            foreach (TKey k in item.Value) {
                values.Remove(k);
            }
            if ((values.Count == 0)) {
                this._values.Remove(item.Key);
            }
            return true;
        }
        
        /// <summary>
        /// The inner Dictionary's enumerator is returned directly, so adding or removing entries
        /// during enumeration makes it throw InvalidOperationException on the next move.
        /// </summary>
        public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TValue, System.Collections.Generic.List<TKey>>> GetEnumerator() {
            return this._values.GetEnumerator();
        }
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this._values.GetEnumerator();
        }
    }
    
    public static class ShortcutHelper {
        public static System.Uri GetUriFromShortCut(string shortcutPath) {
            if ((System.IO.File.Exists(shortcutPath) == false)) {
                throw new System.ArgumentException(string.Format("Shortcut file \'{0}\' does not exist.", shortcutPath));
            }
            string shortcut = System.IO.File.ReadAllText(shortcutPath);
            int uriIndex = shortcut.IndexOf("file:///");
            if ((uriIndex != -1)) {
                // The line end searched for is Environment.NewLine, the same sequence AppendLine
                // writes in CreateShortcut, so shortcuts made there read back cleanly.
                int nextIndex = shortcut.IndexOf(System.Environment.NewLine, uriIndex);
                if ((nextIndex == -1)) {
                    nextIndex = shortcut.Length;
                }
                string uriPath = shortcut.Substring(uriIndex, (nextIndex - uriIndex));
                System.Uri uri = new System.Uri(uriPath);
                return uri;
            }
            return null;
        }
        
        public static string GetLocalPathFromShortcut(string shortcutPath) {
            System.Uri uri = GetUriFromShortCut(shortcutPath);
            if ((uri == null)) {
                return null;
            }
            return uri.LocalPath;
        }
        
        /// <summary>
        /// Writes a minimal [InternetShortcut] section with one URL line, turning backslashes into
        /// forward slashes and leaving other characters, such as spaces, unescaped. WriteAllText
        /// overwrites any existing file at shortcutPath.
        /// </summary>
        public static void CreateShortcut(string filePath, string shortcutPath) {
            System.Text.StringBuilder contents = new System.Text.StringBuilder();
            contents.AppendLine("[InternetShortcut]");
            contents.Append("URL=file:///");
            contents.AppendLine(filePath.Replace("\\", "/"));
            System.IO.File.WriteAllText(shortcutPath, contents.ToString());
        }
    }
    
    public class SspiMethods {
        
        /// <summary>
        /// Checks a user name and password by running both ends of a Negotiate handshake inside
        /// this process. A loopback listener acts as the server using the process's own
        /// credentials, and a client connects to it using the supplied credentials. The method
        /// returns true only when both the client side and the server side report authenticated.
        /// </summary>
        public static bool LogonUser(string userName, string password, string domain) {
            // success starts true and is ANDed with each side's result, so either side failing
            // makes it false.
            bool success = true;
            bool serverAuthenticated = false;
            System.Threading.ManualResetEvent serverDone = new System.Threading.ManualResetEvent(false);
            // Port 0 lets the system choose a free port, and the client reads the actual port back
            // from LocalEndpoint.
            System.Net.Sockets.TcpListener tcpListenerLocal = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            tcpListenerLocal.Start();
            try {
                // The accept runs asynchronously so that this thread can connect as the client and
                // drive its half of the handshake while the server half runs in the callback.
                // Doing both halves synchronously on one thread would block.
                tcpListenerLocal.BeginAcceptTcpClient(
                        new System.AsyncCallback(delegate (System.IAsyncResult result) {
                            try {
                                using (System.Net.Security.NegotiateStream server = 
                                            new System.Net.Security.NegotiateStream(tcpListenerLocal.EndAcceptTcpClient(result).GetStream()))
                                {
                                    // ProtectionLevel.None suffices because only the handshake
                                    // result is used and no data is exchanged. Identification lets
                                    // the server learn who the client is without acting as that
                                    // user.
                                    server.AuthenticateAsServer(System.Net.CredentialCache.DefaultNetworkCredentials,
                                                System.Net.Security.ProtectionLevel.None,
                                                System.Security.Principal.TokenImpersonationLevel.Identification);
                                    serverAuthenticated = server.IsAuthenticated;
                                }
                            }
                            catch (System.Exception) {
                                // A failed server handshake leaves serverAuthenticated false.
                                serverAuthenticated = false;
                            }
                            finally {
                                // Set in finally so that the waiting thread is released whether
                                // the server handshake succeeded or threw.
                                serverDone.Set();
                            }
                        })
                        , null
                );
                using (System.Net.Security.NegotiateStream client = new System.Net.Security.NegotiateStream(
                        new System.Net.Sockets.TcpClient(System.Net.IPAddress.Loopback.ToString(), ((System.Net.IPEndPoint)(tcpListenerLocal.LocalEndpoint)).Port).GetStream()))
                {
                    // An empty target name requests authentication without naming a service
                    // principal. A rejected logon can make this call throw AuthenticationException
                    // instead of returning false, and that exception leaves the method through the
                    // finally below without waiting for serverDone.
                    client.AuthenticateAsClient(new System.Net.NetworkCredential(userName, password, domain), string.Empty);
                    success &= client.IsAuthenticated;
                }
                // Waiting here ensures the next line reads serverAuthenticated only after the
                // callback has written its final value.
                serverDone.WaitOne();
                success &= serverAuthenticated;
            }
            finally {
                // Stopping the listener in finally releases the port whether the check returned a
                // result or threw.
                tcpListenerLocal.Stop();
            }
            return success;
        }
    }
}
