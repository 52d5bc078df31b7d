/*
 * Lists the Office add-ins registered under each configured registry folder, first under
 * HKEY_LOCAL_MACHINE and then under HKEY_CURRENT_USER. For each add-in subkey, it fills the
 * outputFormat template by replacing [Name] placeholders with the registry values named in
 * RegKeys, translating LoadBehavior into words, and sends one line per add-in.
 */
using System;
using System.Data;
using SelraNia.Client.Common;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using Microsoft.Win32;
using AB = SelraNia.Client.Common;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class InstalledAddins : BaseTool
    {
        #region Constructors
        public InstalledAddins() : base() { }
        #endregion
        #region Fields

        /// <summary>
        /// Placeholders must match RegKeys entries in square brackets; e.g. FriendlyName "Foo",
        /// LoadBehavior 3 and Description "Bar" give "Foo (Enabled) - Bar".
        /// </summary>
        private const string outputFormat = "[FriendlyName] ([LoadBehavior]) - [Description]";

        #endregion
            #region Methods

        /// <summary>
        /// Maps LoadBehavior numbers: 0, 1, 2 and 9 read as disabled with the number kept, 3 as
        /// enabled, 8 as load on demand and 16 as connect first-time; anything else becomes Unknown
        /// with the number, e.g. 5 gives "Unknown [5]".
        /// </summary>
        private string TranslateLoadBehavior(int loadBehaviorValue)
        {
            string returnValue = null;
            switch (loadBehaviorValue)
            {
                case 1:
                case 0:
                case 2:
                case 9:
                    returnValue = "Disabled [" + loadBehaviorValue + "]";
                    break;
                case 3:
                    returnValue = "Enabled";
                    break;
                case 8:
                    returnValue = "Load on demand";
                    break;
                case 16:
                    returnValue = "Connect first-time";
                    break;
                default:
                    returnValue = "Unknown [" + loadBehaviorValue + "]";
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// A null key, returned when the folder is absent, is skipped without output. Otherwise
        /// each subkey is opened, its values are substituted into a fresh copy of the template, the
        /// subkey is closed and the line is sent. The parent key is closed here too, so callers
        /// hand over ownership of it.
        /// </summary>
        private void InvestigateRegKey(RegistryKey key)
        {
            if (key != null)
            {
                foreach (string subKeyName in key.GetSubKeyNames())
                {
                    string outputString = outputFormat;
                    RegistryKey addinsKey = key.OpenSubKey(subKeyName);
                    foreach (string itemName in ((InstalledAddinsSettings)this.Settings).RegKeys)
                    {
                        object addinsItem = addinsKey.GetValue(itemName);
                        // A missing value is replaced by an empty string but never substituted, so
                        // its placeholder stays in the line, e.g. "Foo ([LoadBehavior]) - Bar".
                        if (addinsItem == null)
                        {
                            addinsItem = "";
                        }
                        else
                        {
                            // An empty LoadBehavior falls to the plain branch and becomes empty
                            // text; a non-numeric one makes Convert.ToInt32 throw, which ends the
                            // whole listing in ExecuteTool's catch.
                            if (itemName == "LoadBehavior" && addinsItem.ToString() != "")
                            {
                                outputString = outputString.Replace("[" + itemName + "]", TranslateLoadBehavior(Convert.ToInt32(addinsItem)));
                            }
                            else
                            {
                                outputString = outputString.Replace("[" + itemName + "]", addinsItem.ToString());
                            }
                        }
                    }

                    addinsKey.Close();

                    if (!string.IsNullOrEmpty(outputString))
                    {
                        SendMessage(outputString);
                    }
                }
                key.Close();
            }
        }

        /// <summary>
        /// Runs the same folder loop twice, machine-wide and then per-user; any exception stops the
        /// remaining output and is reported as one error line.
        /// </summary>
        public override void ExecuteTool()
        {
            try
            {
                SendMessage("Machine-wide addins");
                SendMessage("--------------------------");
                foreach (string regFolder in ((InstalledAddinsSettings)this.Settings).RegFolders)
                {
                    SendMessage(string.Format("{0} addins list:", ExtractApplicationName(regFolder)));
                    InvestigateRegKey(Registry.LocalMachine.OpenSubKey(regFolder));
                }
                SendMessage("");
                SendMessage("User-wide addins");
                SendMessage("--------------------------");
                foreach (string regFolder in ((InstalledAddinsSettings)this.Settings).RegFolders)
                {
                    SendMessage(string.Format("{0} addins list:", ExtractApplicationName(regFolder)));
                    InvestigateRegKey(Registry.CurrentUser.OpenSubKey(regFolder));
                }
            }
            catch (Exception ex)
            {
                SendMessage("Error: " + ex.Message);
            }
        }

        protected override BaseToolSettings InitNewSettings()
        {
            return new InstalledAddinsSettings();
        }

        /// <summary>
        /// E.g. "SOFTWARE\Microsoft\Office\Outlook\Addins" becomes "Outlook"; a folder outside that
        /// pattern passes through with only matching parts removed.
        /// </summary>
        private string ExtractApplicationName(string regFolder)
        {
            return regFolder.Replace("SOFTWARE\\Microsoft\\Office\\", "").Replace("\\Addins", "");
        }

        #endregion
    }
}
