/*
 * Singleton settings section holding file names, folder paths and an attachment size limit. Three
 * path getters append a trailing backslash when it is missing, so callers can concatenate a file
 * name directly; their setters store the value unchanged. InstallDir and NewMeetingFileNameFormat
 * carry [XmlIgnore], so XML serialization neither writes nor reads them and they must be assigned
 * in code. GetHardDefaults sets the size, the template and plugin folders and the document names,
 * but not installDir, newMeetingFileNameFormat or localDatabaseHome.
 */
using System;
using System.Xml.Serialization;

namespace SelraNia.Client.Common.ABSettings.ABSections
{
    [Serializable]
    public class SettingsFilesAndFolders : GenericSingleton<SettingsFilesAndFolders>, ISettingsSection
    {
        #region ISettingsSection Memebers

        private string installDir;
        private int maximumAttachmentSize;
        private string defaultMeetingTemplateFileName;
        private string meetingTemplatesPath;
        private string newMeetingFileNameFormat;		
        private string meetingPluginsPath;
        private string helpFileName;
        private string gettingStartedFileName;
        private string localDatabaseHome;
        private string excelTemplateFileName;
        
        public int MaximumAttachmentSize
        {
            get { return maximumAttachmentSize; }
            set { maximumAttachmentSize = value; }
        }

        public string DefaultMeetingTemplateFileName
        {
            get { return defaultMeetingTemplateFileName; }
            set { defaultMeetingTemplateFileName = value; }
        }

        [XmlIgnore]
        public string InstallDir
        {
            get
            {
                // installDir has no hard default and is skipped by XML serialization, so it must
                // be assigned before this getter runs; a null value makes EndsWith throw. Example:
                // C:\App comes back as C:\App\, while C:\App\ is returned as it is.
                string retVal = installDir;

                if (!retVal.EndsWith("\\"))
                {
                    retVal += "\\";
                }
 
                return retVal;
            }
            set { installDir = value; }
        }

        public string MeetingTemplatesPath
        {
            // for any function using this path need to add the filename at the end
            get
            {
                // The default Templates\ already ends with a backslash and is returned unchanged;
                // a loaded value such as Templates gets one appended.
                string retVal = this.meetingTemplatesPath;
                
                if (!retVal.EndsWith("\\"))
            	{
                    retVal += "\\";
            	}

                return retVal;
            }
            set { meetingTemplatesPath = value; }
        }

        [XmlIgnore]
        public string NewMeetingFileNameFormat
        {
            get { return newMeetingFileNameFormat; }
            set { newMeetingFileNameFormat = value; }
        }

        public string HelpFileName
        {
            get { return helpFileName; }
            set { helpFileName = value; }
        }

        public string GettingStartedFileName
        {
            get { return gettingStartedFileName; }
            set { gettingStartedFileName = value; }
        }
		
		 public string MeetingPluginsPath
        {
            // for any function using this path need to add the filename at the end
            get
            {
                // Same normalization as MeetingTemplatesPath; the default Plugins\ passes through
                // unchanged, and a null value makes EndsWith throw.
                string retVal = this.meetingPluginsPath;

                if (!retVal.EndsWith("\\"))
                {
                    retVal += "\\";
                }

                return retVal;
            }
            set { meetingPluginsPath = value; }
        }

        public string LocalDatabaseHome
        {
            get { return localDatabaseHome; }
            set { localDatabaseHome = value; }
        }

        public string ExcelTemplateFileName
        {
            get { return excelTemplateFileName; }
            set { excelTemplateFileName = value; }
        }


        public void GetHardDefaults()
        {
            this.maximumAttachmentSize = 10;
            this.defaultMeetingTemplateFileName = "SelraNia Meeting.Dot";
            this.meetingTemplatesPath = @"Templates\";
            this.meetingPluginsPath = @"Plugins\";
            this.gettingStartedFileName = "Bare Essentials.htm";
            this.helpFileName = "FAQ.mht";
            // Set to an empty string rather than left null, so readers of ExcelTemplateFileName
            // get a non-null value after defaults are applied.
            this.excelTemplateFileName = "";
        }
        #endregion
    }
}
