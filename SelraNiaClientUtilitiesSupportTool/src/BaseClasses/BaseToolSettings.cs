/*
 * Holds a tool's identity (ID, Name, TabName, Description), which derived classes set through the
 * protected fields, and looks up the install folder in the registry on every read. The identity
 * properties and SelraNiaInstallDir have only getters, so XmlSerializer does not persist them.
 * OfficeSettings adds settable Office folder and executable names whose defaults are filled in by
 * its constructor.
 */
namespace SelraNia.Client.Utilities.SupportTool.BaseClasses {
   using System;
   using Microsoft.Win32;
   using System.IO;
   using System.Windows.Forms;

   public class BaseToolSettings : IToolSettings {
      protected int m_id;
      protected string m_name = string.Empty;
      protected string m_tabName = string.Empty;
      protected string m_description = string.Empty;

      public int ID {
         get { return m_id; }
      }

      public string Name {
         get { return m_name; }
      }

      public string TabName {
         get { return m_tabName; }
      }

      public string Description {
         get { return m_description; }
      }

      public string SelraNiaInstallDir {
         get { return this.GetSelraNiaInstallDir(); }
      }

      protected string GetSelraNiaInstallDir() {
         string selraNiaInstallDir = null;

         try {
            // Registry.GetValue returns the third argument when the value is absent, but returns
            // null when the key is absent; ToString then throws and the empty catch takes over.
            selraNiaInstallDir = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\SelraNia\\SelraNia", "InstallDir", "C:\\Program Files\\SelraNia").ToString();
            return selraNiaInstallDir;
         }
         catch {
            //do nothing
         } //catch
         finally {
            // This fallback reaches the caller through the final return only when the try block
            // threw.
            if (string.IsNullOrEmpty(selraNiaInstallDir)) {
               selraNiaInstallDir = "C:\\Program Files\\SelraNia";
            } //if
         } //finally

         return selraNiaInstallDir;
      }
   }

   public class OfficeSettings : BaseToolSettings {
      protected string m_officePath;
      protected string m_wordFileName;
      protected string m_outlookFileName;

      public string OfficePath {
         get { return m_officePath; }
         set { m_officePath = value; }
      }

      public string WordFileName {
         get { return m_wordFileName; }
         set { m_wordFileName = value; }
      }

      public string OutlookFileName {
         get { return m_outlookFileName; }
         set { m_outlookFileName = value; }
      }

      public OfficeSettings() {
         // Example: PROGRAMFILES = "C:\Program Files" gives "C:\Program Files\Microsoft
         // Office\OFFICE11".
         this.m_officePath = Path.Combine(Environment.GetEnvironmentVariable("programfiles"), Path.Combine(@"Microsoft Office", "OFFICE11"));
         this.m_outlookFileName = "OUTLOOK.EXE";
         this.m_wordFileName = "WINWORD.EXE";
      }
   }
}
