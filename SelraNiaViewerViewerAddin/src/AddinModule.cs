/*
 * Registers and runs an Add-in Express COM add-in for Outlook. InitializeComponent sets up a forms
 * manager with a single item that shows ADXOlForm1 as a web-view pane, using one cached instance
 * for all folders, and it hooks AddinStartupComplete. When startup completes, the handler installs
 * an unhandled-exception logger and derives the base path from the active explorer or from the
 * default store. It then adds the dashboard folder path to that item's folder list, records the
 * explorer size in OutlookHelpers and has OutlookHelpers create the folders. The static register
 * and unregister functions run during COM registration.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;
using SelraNia.Viewer.Logic;

using AddinExpress.MSO;
using AddinExpress.OL;

namespace SelraNia.Viewer.ViewerAddin
{
    /// <summary>
    /// COM registration uses this GUID and ProgId for the add-in class, so changing either
    /// registers it as a different add-in.
    /// </summary>
    [GuidAttribute("735F7DAF-C61C-4FA3-BFC1-05B2874E3A7D"), ProgIdAttribute("SelraNia.Viewer.ViewerAddin.AddinModule")]
    public class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        // required by Forms Designer
        private System.ComponentModel.IContainer components;
        private AddinExpress.OL.ADXOlFormsManager adxOlFormsManager1;
        private AddinExpress.OL.ADXOlFormsCollectionItem adxOlFormsCollectionItem1;
        private AddinExpress.MSO.ADXOutlookAppEvents adxOutlookAppEvents1;

        public AddinModule()
        {
            // Called before InitializeComponent, so Windows Forms controls created afterward use
            // visual styles.
            Application.EnableVisualStyles();

            InitializeComponent();
        }

        private void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            var ex = (Exception)e.ExceptionObject;
            Logic.Log.Modal.Error("CurrentDomain_UnhandledException", ex);
        }


        /// <summary>
        /// Creates the container lazily, so callers get a non-null container even before
        /// InitializeComponent has assigned one.
        /// </summary>
        public override System.ComponentModel.IContainer GetContainer()
        {
            if (components == null)
                components = new System.ComponentModel.Container();
            return components;
        }

        [ComRegisterFunction()]
        public static void AddinRegister(System.Type t)
        {
            AddinExpress.MSO.ADXAddinModule.ADXRegister(t);
        }

        [ComUnregisterFunction()]
        public static void AddinUnregister(System.Type t)
        {
            AddinExpress.MSO.ADXAddinModule.ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        // Define a shortcut to the current instance of the add-in.
        public static AddinModule CurrentInstance
        {
            get
            {
                return AddinExpress.MSO.ADXAddinModule.CurrentInstance as AddinModule;
            }
        }

        public Outlook._Application OutlookApp
        {
            get
            {
                return this.HostApplication as Outlook._Application;
            }
        }

        private void AddinModule_AddinStartupComplete(object sender, System.EventArgs e)
        {
            Logic.Log.Modal.Debug("Enter AddinModule_AddinStartupComplete");
            string baseFolder = "";
            string folderName = "";

            try
            {
                // Removing the handler before adding it keeps a single subscription if startup
                // completes more than once.
                System.AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                var activeExplorer = this.OutlookApp.ActiveExplorer();
                if (activeExplorer != null)
                {
                    var mAPIFolder = activeExplorer.CurrentFolder;
                    // Strips the current folder's name from its path to leave the parent path. For
                    // example, "\\Mailbox\\Inbox" becomes "\\Mailbox\\". Replace removes every
                    // occurrence of the name, not only the trailing one.
                    baseFolder = mAPIFolder.FolderPath.Replace(mAPIFolder.Name, "");
                }
                else
                {
                    // With no explorer open, the root path of the default store plus a backslash
                    // serves as the base.
                    baseFolder = OutlookApp.Session.DefaultStore.GetRootFolder().FolderPath + "\\";
                }

                if (!string.IsNullOrEmpty(baseFolder))
                {
                    folderName = baseFolder + OutlookHelpers.SelraNiaDefaultFolder + "\\" + OutlookHelpers.DashboardFolderName;
                    // The form pane shows only for folders listed here, so the path must match the
                    // folder that CreateSelraNiaTodayFolder makes, e.g. "\\Mailbox\\ActionBox\\AB
                    // Today".
                    adxOlFormsManager1.Items[0].FolderNames.Add(folderName);

                    if (activeExplorer != null)
                    {
                        // RefreshWindow later reads these values. Without an explorer they stay at
                        // 0, and RefreshWindow does nothing while Width is 0.
                        OutlookHelpers.Width = activeExplorer.Width;
                        OutlookHelpers.Height = activeExplorer.Height;
                    }
                    // Any exception from folder creation or earlier steps is caught below and
                    // logged together with the base path.
                    OutlookHelpers.CreateSelraNiaTodayFolder(this.OutlookApp);
                }
                else
                {
                    Logic.Log.Modal.Error("AddinModule_AddinStartupComplete: baseFolder empty");
                }
            }
            catch (Exception ex)
            {
                Logic.Log.Modal.Error("AddinModule_AddinStartupComplete failed baseFolder:" + baseFolder, ex);
            }

            Logic.Log.Modal.Debug("Exit AddinModule_AddinStartupComplete folderName:" + folderName);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.adxOlFormsManager1 = new AddinExpress.OL.ADXOlFormsManager(this.components);
            this.adxOlFormsCollectionItem1 = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
            this.adxOutlookAppEvents1 = new AddinExpress.MSO.ADXOutlookAppEvents(this.components);
            // 
            // adxOlFormsManager1
            // 
            this.adxOlFormsManager1.Items.Add(this.adxOlFormsCollectionItem1);
            this.adxOlFormsManager1.SetOwner(this);
            // 
            // adxOlFormsCollectionItem1
            // 
            this.adxOlFormsCollectionItem1.Cached = AddinExpress.OL.ADXOlCachingStrategy.OneInstanceForAllFolders;
            this.adxOlFormsCollectionItem1.ExplorerLayout = AddinExpress.OL.ADXOlExplorerLayout.WebViewPane;
            this.adxOlFormsCollectionItem1.FormClassName = "SelraNia.Viewer.ViewerAddin.ADXOlForm1";
            this.adxOlFormsCollectionItem1.IsHiddenStateAllowed = false;
            this.adxOlFormsCollectionItem1.RegionBorder = AddinExpress.OL.ADXRegionBorderStyle.None;
            // 
            // AddinModule
            // 
            this.AddinName = "SelraNiaViewerAddin";
            this.RegisterForAllUsers = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
        }


        #endregion
    }
}
