/*
 * Gives each tool a settings object kept as XML in a "Config" folder under the current directory,
 * plus a message event for reporting progress. The file name is the settings ID, so ID 3 maps to
 * <current dir>\Config\3.xml. The constructor calls LoadSettings, which either deserializes that
 * file or falls back to the object from InitNewSettings. Subclasses override InitNewSettings to
 * supply their own settings type, override ExecuteTool for their work, and call SendMessage to
 * reach OnMessage subscribers. OfficeTool reads the product version of the Word or Outlook
 * executable named in OfficeSettings and returns any failure as text instead of throwing.
 */
namespace SelraNia.Client.Utilities.SupportTool.BaseClasses {
   using System;
   using System.Diagnostics;
   using System.IO;
   using System.Linq;
   using System.Windows.Forms;
   using System.Xml.Serialization;

   public class BaseTool {
      public delegate void ToolMessage(string message);

      protected BaseToolSettings m_settings;

      public BaseToolSettings Settings {
         get { return m_settings; }
         set { m_settings = value; }
      }

      private string SettingsFilePath {
         get {
            // During the first load from the constructor m_settings is still null, so the ID comes
            // from a throwaway default object.
            int id = (m_settings != null) ? m_settings.ID : this.InitNewSettings().ID;
            return Path.Combine(Path.Combine(Environment.CurrentDirectory, "Config"), string.Concat(id, ".xml"));
         }
      }

      private event ToolMessage onMessage;

      public event ToolMessage OnMessage {
         add { onMessage += value; }
         remove { onMessage -= value; }
      }

      public BaseTool() {
         // Runs inside base construction, so an overridden InitNewSettings executes before any
         // derived constructor body.
         this.LoadSettings();
      }

      public virtual void ExecuteTool() {
      } //virtual

      protected void SendMessage(string message) {
         // With no subscribers the event delegate is null, and invoking it would throw.
         if (onMessage != null) {
            onMessage(message);
         }
      }

      public void SaveSettings() {
         // Overwrites any existing file; File.Create throws if the Config folder does not exist.
         FileStream fs = File.Create(this.SettingsFilePath);
         // Uses the runtime type so fields of derived settings classes are written too;
         // XmlSerializer writes only public read/write members.
         XmlSerializer xmlSerializer = new XmlSerializer(m_settings.GetType());
         xmlSerializer.Serialize(fs, m_settings);
         fs.Close();
      }

      public void LoadSettings() {
         if (File.Exists(this.SettingsFilePath)) {
            FileStream fs = File.OpenRead(this.SettingsFilePath);
            // Reads the file as the derived settings type when one is available, so the result can
            // be cast back to BaseToolSettings.
            XmlSerializer xmlSerializer = new XmlSerializer((m_settings ?? this.InitNewSettings()).GetType());
            m_settings = (BaseToolSettings)xmlSerializer.Deserialize(fs);
            fs.Close();
         } //if
         else {
            m_settings = this.InitNewSettings();
         } //else
      }

      protected virtual BaseToolSettings InitNewSettings() {
         return new BaseToolSettings();
      }
   }

   public class OfficeTool : BaseTool {
      protected string GetOutlookVersion() {
         return this.GetOutlookVersion(Path.Combine((this.Settings as OfficeSettings).OfficePath, (this.Settings as OfficeSettings).OutlookFileName));
      }

      protected string GetOutlookVersion(string filePath) {
         return this.GetVersion(filePath);
      }

      protected string GetWordVersion() {
         return this.GetWordVersion(Path.Combine((this.Settings as OfficeSettings).OfficePath, (this.Settings as OfficeSettings).WordFileName));
      }

      protected string GetWordVersion(string filePath) {
         return this.GetVersion(filePath);
      }

      private string GetVersion(string filePath) {
         string version = string.Empty;
         try {
            // Routes a missing file into the catch below, giving "Error: File does not exist.".
            if (!File.Exists(filePath)) { throw new Exception("File does not exist."); }

            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(filePath);
            version = fvi.ProductVersion;
         } //try
         catch (System.Exception error) {
            // Callers get either a version string or text starting with "Error: ".
            version = string.Format("Error: {0}", error.Message);
         } //catch
         return version;
      }
   }
}
