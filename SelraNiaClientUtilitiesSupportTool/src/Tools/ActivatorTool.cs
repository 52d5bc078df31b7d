/*
 * Toggles the add-in through a marker file. AddinEnabled returns 0 when the file at HiddenFilePath
 * exists, 1 when it does not, and -1 if the check throws. ExecuteTool flips the state, writing the
 * file when enabled and deleting it otherwise. Settings are cast to ActivatorSettings, so this
 * tool's Settings must be that type or derive from it.
 */
using System;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using System.IO;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class ActivatorTool : BaseTool
    {
        #region Properties

        /// <summary>
        /// Virtual so ABAddinHealthManager can replace it with a combined file-and-registry check.
        /// </summary>
        public virtual int AddinEnabled
        {
            get
            {
                try
                {
                    // File.Exists returns false instead of throwing for an invalid or inaccessible
                    // path, so the catch mainly sees an InvalidCastException from the settings
                    // cast.
                    if (File.Exists(((ActivatorSettings)this.Settings).HiddenFilePath))
                    {
                        return 0;
                    }
                    return 1;
                }
                catch (Exception ex)
                {
                    SendMessage("Error: " + ex.Message);
                    return -1;
                }
            }
        }

        #endregion

        #region Constructors

        public ActivatorTool()
            : base()
        {
        }

        #endregion

        #region Methods

        public override void ExecuteTool()
        {
            try
            {
                // A result of -1 also takes the delete branch; File.Delete does nothing when the
                // file is missing.
                if (AddinEnabled > 0)
                {
                    // WriteAllText does not create missing folders, so this fails if the SelraNia
                    // folder under AppData does not exist.
                    File.WriteAllText(((ActivatorSettings)this.Settings).HiddenFilePath, "__");
                    SendMessage("SelraNia Addins is now disabled.");
                }
                else
                {
                    File.Delete(((ActivatorSettings)this.Settings).HiddenFilePath);
                    SendMessage("SelraNia Addins is now enabled.");
                }
            }
            catch (Exception ex)
            {
                SendMessage("Error: " + ex.Message);
            }
        }

        protected override BaseToolSettings InitNewSettings()
        {
            return new ActivatorSettings();
        }

        #endregion
    }
}
