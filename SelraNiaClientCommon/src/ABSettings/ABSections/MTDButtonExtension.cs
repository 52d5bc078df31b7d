/*
 * Holds the XML-serialized description of one extra toolbar button and resolves the parts of it
 * that depend on the runtime environment. The scalar settings map to XML attributes, while
 * captions, enable and visibility rules and arguments are nested element objects of the types
 * declared inside this class. Reading IconFile walks ArgumentsList and replaces each registry
 * placeholder in the stored path with the value read live from the registry. Caption lookup picks
 * the setting for the requested culture and falls back to en-US. GetHardDefaults cascades from the
 * button into its captions and rules, and each argument subclass chains to its base reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace SelraNia.Client.Common.ABSettings.ABSections
{
    /// <summary>
    /// Describes an extra toolbar button: icon, target, arguments, per-culture captions,
    /// enable/visibility rules and argument placeholders.
    /// </summary>
    [Serializable()]
    public class MTDButtonExtension : ISettingsSection
    {
        [XmlAttribute()]
        public string IconFile
        {
            [DebuggerNonUserCode]
            get
            {
                // Every placeholder found in the stored path is replaced by its registry value.
                // Other argument types are left as written, and so is a placeholder whose registry
                // value is missing. Example: "%R%\\a.ico" with the value "C:\\X" gives
                // "C:\\X\\a.ico". A null stored path throws once ArgumentsList is non-null.
                string file = iconFile;
                // With no argument list the stored path is returned untouched, even when it is
                // null.
                if (ArgumentsList != null)
                {
                    foreach (BaseArgument argument in ArgumentsList)
                    {
                        // An empty placeholder is contained in every string, so it counts as a
                        // match here; a null placeholder makes Contains throw.
                        if (file.Contains(argument.ArgumentPlaceHolder))
                        {
                            BaseArgument.ArgumentTypes type = argument.ArgumentType;

                            switch (type)
                            {
                                case BaseArgument.ArgumentTypes.RegistryValue:
                                    // ArgumentType is a serialized flag that is independent of the
                                    // runtime class, so an argument flagged RegistryValue but of
                                    // another class fails this cast and is skipped.
                                    RegistryValueArgument arg = argument as RegistryValueArgument;
                                    if (arg != null)
                                    {
                                        // Each call of the IconFile getter reads the registry
                                        // again for every matching argument; nothing is cached.
                                        object value = arg.UnderlyingRegistryValue;
                                        if (value != null)
                                        {
                                            // Replace swaps every occurrence, and later arguments
                                            // search the already-substituted text, so list order
                                            // matters. Example: "%A%\\i.ico" where %A% resolves to
                                            // "%B%" and a later %B% resolves to "C:\\Y" gives
                                            // "C:\\Y\\i.ico".
                                            file = file.Replace(argument.ArgumentPlaceHolder, value.ToString());
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                return file;
            }
            [DebuggerNonUserCode]
            set { iconFile = value; }
        }

        /// <summary>
        /// Returned exactly as stored; unlike IconFile, no placeholder is replaced here.
        /// </summary>
        [XmlAttribute()]
        public string Target
        {
            [DebuggerNonUserCode]
            get { return target; }
            [DebuggerNonUserCode]
            set { target = value; }
        }

        /// <summary>
        /// Returned exactly as stored; any placeholders in it are not resolved by this class.
        /// </summary>
        [XmlAttribute()]
        public string Arguments
        {
            [DebuggerNonUserCode]
            get { return arguments; }
            [DebuggerNonUserCode]
            set { arguments = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ButtonTextSetting[] buttonTextSettings = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string iconFile = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string target = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string arguments = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ButtonEnabledVisibleSetting buttonEnabledVisibleSettings = null;

        /// <summary>
        /// Order of the entries sets the order in which IconFile applies substitutions.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BaseArgument[] argumentsList = null;

        /// <summary>
        /// Written as a nested element array rather than an attribute; each entry carries the
        /// captions for one culture.
        /// </summary>
        public ButtonTextSetting[] ButtonTextSettings
        {
            [DebuggerNonUserCode]
            get { return buttonTextSettings; }
            [DebuggerNonUserCode]
            set { buttonTextSettings = value; }
        }

        public ButtonEnabledVisibleSetting ButtonEnabledVisibleSettings
        {
            [DebuggerNonUserCode]
            get { return buttonEnabledVisibleSettings; }
            [DebuggerNonUserCode]
            set { buttonEnabledVisibleSettings = value; }
        }

        /// <summary>
        /// Entries may be any subclass listed through XmlInclude on BaseArgument; the serializer
        /// records each entry's concrete type.
        /// </summary>
        public BaseArgument[] ArgumentsList
        {
            [DebuggerNonUserCode]
            get { return argumentsList; }
            [DebuggerNonUserCode]
            set { argumentsList = value; }
        }

        /// <summary>
        /// Uses the calling thread's UI culture, so the same object can return different captions
        /// on different threads.
        /// </summary>
        public ButtonTextSetting GetButtonTextSetting()
        {
            return GetButtonTextSetting(Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Only the culture's Name is compared. The invariant culture has the empty name, so it
        /// matches only a setting with an empty CultureName and otherwise falls back to en-US.
        /// </summary>
        public ButtonTextSetting GetButtonTextSetting(CultureInfo culture)
        {
            return GetButtonTextSetting(culture.Name);
        }

        /// <summary>
        /// Returns the setting whose culture name matches exactly, else the en-US setting, else
        /// null. The comparison is ordinal and case-sensitive, so "de-de" does not match "de-DE".
        /// </summary>
        public ButtonTextSetting GetButtonTextSetting(string cultureName)
        {
            // Stays null when there are no settings or when neither the requested nor the default
            // culture is present.
            ButtonTextSetting buttonTextSetting = null;

            // Throws CultureNotFoundException if the default name is not a known culture.
            CultureInfo defaultCulture = CultureInfo.GetCultureInfo(ButtonTextSetting.DefaultCultureName);

            // A null array returns null at once, without reaching the en-US fallback.
            if (this.ButtonTextSettings != null)
            {
            // The first exact match wins, so duplicate culture names after the first are never
            // returned.
            foreach (ButtonTextSetting setting in this.ButtonTextSettings)
            {
                    // A setting with a null CultureName throws NullReferenceException here.
                    if (setting.CultureName.Equals(cultureName))
                {
                    buttonTextSetting = setting;
                    break;
                }
            }

            // The second pass runs only after an exact miss. Example: asking for "fr-FR" with
            // settings for "de-DE" and "en-US" returns the en-US setting; with only "de-DE"
            // present it returns null.
            if (buttonTextSetting == null)
            {
                foreach (ButtonTextSetting setting in this.ButtonTextSettings)
                {
                        // There is no parent-culture fallback, so "de-AT" does not pick up a
                        // "de-DE" setting and goes straight to en-US.
                        if (setting.CultureName.Equals(defaultCulture.Name))
                    {
                        buttonTextSetting = setting;
                        break;
                    }
                }
            }
            }

            return buttonTextSetting;
        }

        /// <summary>
        /// Resets captions and rules and clears the icon and target. Arguments and ArgumentsList
        /// are left unchanged.
        /// </summary>
        public void GetHardDefaults()
        {
            if (buttonTextSettings != null)
            {
            foreach (ButtonTextSetting buttonTextSetting in buttonTextSettings)
            {
                // Every caption is reset to the en-US culture, so after this call all entries
                // share one culture name and lookups return the first entry.
                buttonTextSetting.GetHardDefaults();
            }
            }

            if (buttonEnabledVisibleSettings != null)
            {
            buttonEnabledVisibleSettings.GetHardDefaults();
        }

            // Empty rather than null, so the IconFile getter can call Contains on the stored path
            // after a reset.
            iconFile = String.Empty;
            target = String.Empty;
        }

        /// <summary>
        /// One culture's caption and tooltip for the button; the parent holds one of these per
        /// culture.
        /// </summary>
        [Serializable()]

        public class ButtonTextSetting : ISettingsSection
        {
            /// <summary>
            /// Fallback culture used when no caption exists for the requested culture.
            /// </summary>
            [XmlIgnore()]
            public const string DefaultCultureName = "en-US";

            /// <summary>
            /// Matched ordinally against culture names such as "en-US" by GetButtonTextSetting.
            /// </summary>
            [XmlAttribute()]
            public string CultureName
            {
                [DebuggerNonUserCode]
                get { return cultureName; }
                [DebuggerNonUserCode]
                set { cultureName = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string cultureName = null;

            [XmlAttribute()]
            public string ButtonText
            {
                [DebuggerNonUserCode]
                get { return buttonText; }
                [DebuggerNonUserCode]
                set { buttonText = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string buttonText = null;

            [XmlAttribute()]
            public string ToolTipText
            {
                [DebuggerNonUserCode]
                get { return toolTipText; }
                [DebuggerNonUserCode]
                set { toolTipText = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string toolTipText = null;

            public void GetHardDefaults()
            {
                // Together with the parent reset, this makes every caption entry an empty en-US
                // entry.
                cultureName = DefaultCultureName;
                buttonText = string.Empty;
                toolTipText = string.Empty;
            }
        }

        /// <summary>
        /// Four independent flags plus a template list; all flags start false on construction,
        /// which differs from the hard defaults below.
        /// </summary>
        [Serializable()]
        public class ButtonEnabledVisibleSetting : ISettingsSection
        {
            [XmlAttribute()]
            public bool EnabledOnlyForExistingDocument
            {
                [DebuggerNonUserCode]
                get { return enabledOnlyForExistingDocument; }
                [DebuggerNonUserCode]
                set { enabledOnlyForExistingDocument = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool enabledOnlyForExistingDocument = false;

            [XmlAttribute()]
            public bool EnabledOnlyForSpecifiedTemplates
            {
                [DebuggerNonUserCode]
                get { return enabledOnlyForSpecifiedTemplates; }
                [DebuggerNonUserCode]
                set { enabledOnlyForSpecifiedTemplates = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool enabledOnlyForSpecifiedTemplates = false;

            [XmlAttribute()]
            public bool VisibleOnlyForExistingDocument
            {
                [DebuggerNonUserCode]
                get { return visibleOnlyForExistingDocument; }
                [DebuggerNonUserCode]
                set { visibleOnlyForExistingDocument = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool visibleOnlyForExistingDocument = false;

            [XmlAttribute()]
            public bool VisibleOnlyForSpecifiedTemplates
            {
                [DebuggerNonUserCode]
                get { return visibleOnlyForSpecifiedTemplates; }
                [DebuggerNonUserCode]
                set { visibleOnlyForSpecifiedTemplates = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool visibleOnlyForSpecifiedTemplates = false;

            /// <summary>
            /// Each id is written as a "Template" element inside the list element. Stays null when
            /// neither XML nor code assigns it.
            /// </summary>
            [XmlArrayItem("Template")]
            public List<long> Templates
            {
                [DebuggerNonUserCode]
                get { return templates; }
                [DebuggerNonUserCode]
                set { templates = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<long> templates = null;

            /// <summary>
            /// Templates is not reset here and stays null unless it is deserialized. The hard
            /// defaults enable the button only for existing documents and show or enable it only
            /// for the listed templates.
            /// </summary>
            public void GetHardDefaults()
            {
                enabledOnlyForExistingDocument = true;
                visibleOnlyForExistingDocument = false;
                visibleOnlyForSpecifiedTemplates = true;
                enabledOnlyForSpecifiedTemplates = true;
            }
        }

        /// <summary>
        /// Each concrete argument type must be listed with XmlInclude, otherwise the serializer
        /// cannot read or write it inside the ArgumentsList array.
        /// </summary>
        [Serializable()]
        [XmlInclude(typeof(FileLocationArgument))]
        [XmlInclude(typeof(FieldValueArgument))]
        [XmlInclude(typeof(CustomFieldValueArgument))]
        [XmlInclude(typeof(RegistryValueArgument))]
        public abstract class BaseArgument : ISettingsSection
        {
            /// <summary>
            /// Tells the argument kind without a type check. IconFile acts only on RegistryValue.
            /// </summary>
            public enum ArgumentTypes
            {
                None,
                FileLocation,
                FieldValue,
                CustomFieldValue,
                RegistryValue,
            };

            /// <summary>
            /// Set by each subclass's GetHardDefaults, but only FileLocationArgument also sets it
            /// in its constructor, so a newly built FieldValueArgument, CustomFieldValueArgument or
            /// RegistryValueArgument reports None until it is reset or deserialized.
            /// </summary>
            [XmlAttribute()]
            public ArgumentTypes ArgumentType
            {
                [DebuggerNonUserCode]
                get { return argumentType; }
                [DebuggerNonUserCode]
                set { argumentType = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private ArgumentTypes argumentType = ArgumentTypes.None;

            /// <summary>
            /// The literal text that IconFile searches for and replaces.
            /// </summary>
            [XmlAttribute()]
            public string ArgumentPlaceHolder
            {
                [DebuggerNonUserCode]
                get { return argumentPlaceHolder; }
                [DebuggerNonUserCode]
                set { argumentPlaceHolder = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string argumentPlaceHolder;

            /// <summary>
            /// Subclass overrides call this first and then set their own kind, so their values are
            /// applied after the base reset.
            /// </summary>
            public virtual void GetHardDefaults()
            {
                argumentPlaceHolder = String.Empty;
            }
        }

        /// <summary>
        /// Lists its own subclasses with XmlInclude so that the serializer can handle them where
        /// this abstract type is expected.
        /// </summary>
        [Serializable()]
        [XmlInclude(typeof(DataSourceArument))]
        [XmlInclude(typeof(AttachmentArgument))]
        public abstract class FileLocationArgument : BaseArgument
        {
            public enum FileLocationArgumentTypes
            {
                None,
                DataSource,
                Attachment
            };

            [XmlAttribute()]
            public FileLocationArgumentTypes FileLocationArgumentType
            {
                [DebuggerNonUserCode]
                get { return fileLocationArgumentType; }
                [DebuggerNonUserCode]
                set { fileLocationArgumentType = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private FileLocationArgumentTypes fileLocationArgumentType = FileLocationArgumentTypes.None;

            public FileLocationArgument()
            {
                // Sets the kind at construction because ArgumentType is also serialized and may be
                // overwritten by the XML.
                ArgumentType = ArgumentTypes.FileLocation;
            }

            /// <summary>
            /// Resets the subtype to None; subclasses must call this before setting their own
            /// subtype, or the None written here would overwrite it.
            /// </summary>
            public override void GetHardDefaults()
            {
                base.GetHardDefaults();
                this.ArgumentType = ArgumentTypes.FileLocation;
                this.fileLocationArgumentType = FileLocationArgumentTypes.None;
            }
        }

        [Serializable()]
        public class DataSourceArument : FileLocationArgument
        {
            public override void GetHardDefaults()
            {
                base.GetHardDefaults();
                // Order matters: the base call sets the subtype to None, and this line then sets
                // it to DataSource.
                this.FileLocationArgumentType = FileLocationArgumentTypes.DataSource;
            }
        }

        [Serializable()]
        public class AttachmentArgument : FileLocationArgument
        {
            /// <summary>
            /// Not cleared by GetHardDefaults, so a reset keeps any attachment name already set.
            /// </summary>
            [XmlAttribute()]
            public string AttachmentName
            {
                [DebuggerNonUserCode]
                get { return attachmentName; }
                [DebuggerNonUserCode]
                set { attachmentName = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string attachmentName = null;

            public override void GetHardDefaults()
            {
                base.GetHardDefaults();
                // Order matters: the base call sets the subtype to None, and this line then sets
                // it to Attachment.
                this.FileLocationArgumentType = FileLocationArgumentTypes.Attachment;
            }
        }

        [Serializable()]
        public class FieldValueArgument : BaseArgument
        {
            /// <summary>
            /// The Fields values are written by name in the XML, so renaming one breaks stored
            /// settings.
            /// </summary>
            [XmlRoot(Namespace = "SelraNia.Common.ABSettings.MTDButtonExtension.FieldValueArgument")]
            public enum Fields
            {
                None = 0,
                DocID = 1,
                UserID = 2
            };

            [XmlAttribute()]
            public Fields Field
            {
                [DebuggerNonUserCode]
                get { return field; }
                [DebuggerNonUserCode]
                set { field = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Fields field = Fields.None;

            /// <summary>
            /// Leaves the placeholder empty, the kind FieldValue and no field chosen.
            /// </summary>
            public override void GetHardDefaults()
            {
                base.GetHardDefaults();
                this.ArgumentType = ArgumentTypes.FieldValue;
                this.field = Fields.None;
            }
        }

        [Serializable()]
        public class CustomFieldValueArgument : BaseArgument
        {
            [XmlAttribute()]
            public long FieldID
            {
                [DebuggerNonUserCode]
                get { return fieldID; }
                [DebuggerNonUserCode]
                set { fieldID = value; }
            }

            /// <summary>
            /// Starts at 0 on construction and becomes -1 only after GetHardDefaults.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private long fieldID;

            public override void GetHardDefaults()
            {
                base.GetHardDefaults();
                this.ArgumentType = ArgumentTypes.CustomFieldValue;
                // -1 marks that no custom field is chosen.
                this.FieldID = -1L;
            }
        }

        [Serializable()]
        public class RegistryValueArgument : BaseArgument
        {
            /// <summary>
            /// Full key path including its root, passed unchanged to Registry.GetValue.
            /// </summary>
            [XmlAttribute()]
            public string RegistryKey
            {
                [DebuggerNonUserCode]
                get { return registryKey; }
                [DebuggerNonUserCode]
                set { registryKey = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string registryKey = null;

            /// <summary>
            /// Name of the value under RegistryKey; an empty name reads the key's default value.
            /// </summary>
            [XmlAttribute()]
            public string RegistryValue
            {
                [DebuggerNonUserCode]
                get { return registryValue; }
                [DebuggerNonUserCode]
                set { registryValue = value; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string registryValue = null;

            /// <summary>
            /// Reads the registry on every access, so the result follows live changes.
            /// Registry.GetValue returns null when the value is missing and throws when the key
            /// name does not start with a valid root such as HKEY_CURRENT_USER.
            /// </summary>
            public object UnderlyingRegistryValue
            {
                [DebuggerNonUserCode]
                get { return Registry.GetValue(RegistryKey, RegistryValue, null); }
            }

            public override void GetHardDefaults()
            {
                base.GetHardDefaults();
                // After this reset both the key and the value name are empty strings.
                this.ArgumentType = ArgumentTypes.RegistryValue;
                registryKey = string.Empty;
                registryValue = string.Empty;
            }
        }
    }
}
