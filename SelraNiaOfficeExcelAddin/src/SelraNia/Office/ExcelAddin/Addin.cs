/*
 * Excel COM add-in that registers itself in the registry and handles Excel's connection events and
 * the ribbon callbacks. OnConnection wraps Excel's Application with NetOffice, subscribes to
 * workbook-save and window-activate events, creates SelraNiaExcelLogic and publishes an
 * AddInUtilities object to other COM clients. The ribbon XML comes from an embedded resource. The
 * ribbon callbacks read IsABStarted and SelraNiaExcelLogic state, and InvalidateRibbon makes
 * Office query them again. Pressing the start button runs InitAB, which initializes the logic and
 * sets IsABStarted, switching the ribbon from the start group to the full set of controls.
 */
using SelraNia.Client.Resources.Graphics;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Office.Excel.Logic;
using SelraNia.Shared.Resources;
using Microsoft.Win32;
using NetOffice.ExcelApi;
using NetOffice.OfficeApi;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Extensibility;
using SelraNia.Client.Resources.Binaries.Resx;
using SelraNia.Common.Excel;
using System.ComponentModel;
using IRibbonControl = NetOffice.OfficeApi.IRibbonControl;
using IRibbonUI = NetOffice.OfficeApi.IRibbonUI;
using ExcelRibbon = SelraNia.Client.Resources.Graphics.ImagesByContext.ExcelRibbon;

namespace SelraNia.Office.ExcelAddin
{
    /// <summary>
    /// RegisterFunction and UnregisterFunction use the Guid as the CLSID, and the ProgId is the
    /// same as _progId, which names the HKCU add-in key.
    /// </summary>
    [GuidAttribute("32883BAD-012A-4B48-A972-3F918C2D54CD"), ProgId("SelraNia.Office.Excel"), ComVisible(true)]
    public class Addin : StandardOleMarshalObject, IDTExtensibility2, NetOffice.OfficeApi.IRibbonExtensibility
    {
        /// <summary>
        /// Combined with _progId to form the per-user key that RegisterFunction creates and
        /// UnregisterFunction deletes.
        /// </summary>
        private static readonly string _addinOfficeRegistryKey = @"Software\Microsoft\Office\Excel\AddIns\";
        private static readonly string _progId = "SelraNia.Office.Excel";
        private static readonly string _addinFriendlyName = "SelraNia Office Excel";
        private static readonly string _addinDescription = "SelraNia Office Excel";
        private NetOffice.ExcelApi.Application _excelApplication;
        private NetOffice.OfficeApi.IRibbonUI ribbon;
        private SelraNiaExcelLogic _SelraNiaExcelLogic;
        /// <summary>
        /// False until InitAB runs; GetVisible and IsStarted read it.
        /// </summary>
        private bool IsABStarted = false;
        private BackgroundWorker _BackgroundWorker = new BackgroundWorker();

        public Addin()
        {
        }

        #region COM Connect/Custom Utilities

        /// <summary>
        /// Setting COMAddIn.Object makes the AddInUtilities instance reachable by other COM code
        /// through Excel's COMAddIns collection.
        /// </summary>
        private void CreateUtilityObject(object AddInInst)
        {
            AddInUtilities utils = new AddInUtilities(this);
            ((Microsoft.Office.Core.COMAddIn)AddInInst).Object = utils;
        }


        #endregion

        #region IDTExtensibility2 Implementation
        void  Extensibility.IDTExtensibility2.OnConnection(Object Application, Extensibility.ext_ConnectMode ConnectMode, Object AddInInst, ref Array custom)
        {
            try
            {
                // EnableEvents is set so the application events subscribed below are raised. The
                // logic object is created only after the wrapper and subscriptions succeed.
                _excelApplication = new NetOffice.ExcelApi.Application(null, Application) { EnableEvents = true };
                _excelApplication.WorkbookAfterSaveEvent += _excelApplication_WorkbookAfterSaveEvent;
                _excelApplication.WindowActivateEvent += _excelApplication_WindowActivateEvent;
                _SelraNiaExcelLogic = new SelraNiaExcelLogic(_excelApplication);
                this.CreateUtilityObject(AddInInst);
            }
            catch (Exception ex)
            {
                string message = string.Format("An error occured.{0}{0}{1}", Environment.NewLine, (ex.Message + Environment.NewLine + ex.InnerException + Environment.NewLine + ex.StackTrace));
                // If the failure happened before the logic was created, it is still null, so only
                // the message box reports the error.
                if (_SelraNiaExcelLogic != null)
                {
                    _SelraNiaExcelLogic.Error(message, ex, false);
                }
                LocalizedMessageBox.Show(message, _progId, MessageBoxExButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// When a window is activated after start, the logic is told the document changed, and the
        /// SelraNia tab is then shown if the new workbook qualifies.
        /// </summary>
        void _excelApplication_WindowActivateEvent(Workbook Wb, NetOffice.ExcelApi.Window Wn)
        {
            try
            {
                if (IsStarted())
                {
                    _SelraNiaExcelLogic.DocumentChange();
                }
                ShowSelraNiaTab();
            }
            catch (Exception ex)
            {
                _SelraNiaExcelLogic.Error(ex);
            }
        }

        /// <summary>
        /// Invalidate makes Office call the GetVisible/GetEnabled/GetLabel/GetPressed/GetImage
        /// callbacks again for every control.
        /// </summary>
        private void InvalidateRibbon()
        {
            if (ribbon != null)
            {
                ribbon.Invalidate();
            }
        }

        private void ShowSelraNiaTab()
        {
            try
            {
                // ribbon stays null until RibbonLoaded, which is why the call is repeated from
                // OnStartupComplete, RibbonLoaded, window activation and after save: whichever
                // runs once the ribbon exists can activate the tab.
                if (this._SelraNiaExcelLogic.IsABDoc && (this.ribbon != null))
                {
                    this.ribbon.ActivateTab("SelraNia");
                    InvalidateRibbon();
                }
            }
            catch (Exception ex)
            {
                _SelraNiaExcelLogic.Error(ex);
            }
        }

        void _excelApplication_WorkbookAfterSaveEvent(Workbook Wb, bool Success)
        {
            // After a save, the active window is activated again before the logic handles the save
            // and the tab is refreshed.
            _excelApplication.ActiveWindow.Activate();
            _SelraNiaExcelLogic.OnSaveFile();
            ShowSelraNiaTab();
        }

        void IDTExtensibility2.OnDisconnection(Extensibility.ext_DisconnectMode RemoveMode, ref Array custom)
        {
            try
            {
                // Disposing the NetOffice wrapper on disconnect releases the COM references it
                // holds.
                if (null != _excelApplication)
                {
                    _excelApplication.Dispose();
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("An error occured.{0}{0}{1}", Environment.NewLine, (ex.Message + Environment.NewLine + ex.StackTrace));
                _SelraNiaExcelLogic.Error(message, ex, false);
                LocalizedMessageBox.Show(message, _progId, MessageBoxExButtons.OK, MessageBoxIcon.Error);
            }
        }

        void IDTExtensibility2.OnStartupComplete(ref Array custom)
        {
            ShowSelraNiaTab();
        }

        void IDTExtensibility2.OnAddInsUpdate(ref Array custom)
        {
        }

        void IDTExtensibility2.OnBeginShutdown(ref Array custom)
        {
        }
        #endregion

        #region IRibbonExtensibility Implementation

        public void RibbonLoaded(NetOffice.OfficeApi.IRibbonUI ribbon)
        {
            this.ribbon = ribbon;
            ShowSelraNiaTab();
        }

        public bool GetVisible(NetOffice.OfficeApi.IRibbonControl control)
        {
            // Before start, only "StartSelraNiaGroup" is visible. After start, that group is
            // hidden and every other control is shown; for example, "SyncFile" returns false
            // before InitAB and true after it.
            return (!IsABStarted && control.Id == "StartSelraNiaGroup" || (IsABStarted && control.Id != "StartSelraNiaGroup"));
        }

        /// <summary>
        /// Maps the image names used in the ribbon XML to embedded graphics; an unknown name
        /// returns null.
        /// </summary>
        public stdole.IPictureDisp GetImage(string imageName)
        {
            switch (imageName)
            {
                case "Delegate.ico":
                    return PictureConverter.ImageToPictureDisp(ExcelRibbon.WordWorkingAsDelegate);
                case "SyncFile.ico":
                    return PictureConverter.ImageToPictureDisp(ExcelRibbon.ActionTableRows);
                case "SyncLine.ico":
                    return PictureConverter.ImageToPictureDisp(ExcelRibbon.ActionTableRow);
                case "RefreshExcel.ico":
                    return PictureConverter.ImageToPictureDisp(ExcelRibbon.RefreshExcel);
                case "SelraNiaLogo.ico":
                    return PictureConverter.ImageToPictureDisp(ExcelRibbon.SelraNiaLogo);
                case "SelectUsers.ico":
                    return PictureConverter.ImageToPictureDisp(ExcelRibbon.SelectUsers);
                case "SelectMultiLookup.ico":
                    return PictureConverter.ImageToPictureDisp(ExcelRibbon.SelectMultiLookup);
                case "InfluencingField.ico":
                    return PictureConverter.ImageToPictureDisp(Images.viewresponses33_32);
                default:
                    return null;
            }
            
        }

        public string GetCustomUI(string RibbonID)
        {
            try
            { 
                // The same resource is returned whatever RibbonID is asked for. On failure, the
                // error is shown and an empty string is returned.
                return Addin.ReadRessourceFile("RibbonUI.xml"); 
            }
            catch (Exception ex)
            {
                string message = String.Format("{1}{1}Details:{1}{1}{0}", (ex.Message + Environment.NewLine + ex.StackTrace), Environment.NewLine);
               _SelraNiaExcelLogic.Error(message, ex, false);
                LocalizedMessageBox.Show("An error occured in GetCustomUI: " + message, _progId, MessageBoxExButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// If the workbook has more than one worksheet, this activates a different worksheet and
        /// then the original one again, leaving the same sheet active. Worksheets is 1-based: from
        /// any sheet other than the first it moves to sheet 1, otherwise to sheet 2.
        /// </summary>
        public void ExitEditMode(Workbook workbook)
        {
            if (workbook.ActiveSheet != null && workbook.Worksheets.Count > 1)
            {
                var activeWorksheet = (Worksheet) workbook.ActiveSheet;
                if (activeWorksheet == workbook.Worksheets[1])
                {
                    ((Worksheet) workbook.Worksheets[2]).Activate();
                }
                else
                {
                    ((Worksheet) workbook.Worksheets[1]).Activate();
                }
                activeWorksheet.Activate();
            }
        }

        public void OnAction(NetOffice.OfficeApi.IRibbonControl control)
        {
            try
            {
                // Every button first runs ExitEditMode on the active workbook and then branches on
                // the control id.
                ExitEditMode(_excelApplication.ActiveWorkbook);
                switch (control.Id)
                {
                    case "StartSelraNia":
                        InitAB(false);
                        break;
                    case "SyncFile":
                        _SelraNiaExcelLogic.UpdateAllTask();
                        // Sync actions save the active workbook right after the logic updates
                        // tasks.
                        _excelApplication.ActiveWorkbook.Save();
                        break;
                    case "SyncLine":
                        _SelraNiaExcelLogic.UpdateTask();
                        _excelApplication.ActiveWorkbook.Save();
                        break;
                    case "RefreshExcel":
                        if (LocalizedMessageBox.Show(ExcelStrings.RefreshExcelPrompt,ExcelStrings.RefreshExcel,MessageBoxExButtons.YesNo) == DialogResultEx.Yes)
                        {
                            // The callback closes the active workbook without saving changes; it
                            // is passed only after the user answers Yes.
                            _SelraNiaExcelLogic.RefreshExcel(() => {
                                _excelApplication.ActiveWorkbook.Close(false);
                            });
                        }
                        break;
                    case "ResolveUsers":
                        this._SelraNiaExcelLogic.OpenGAL(true, null);
                        break;
                    case "MultiLookup":
                        this._SelraNiaExcelLogic.OpenMultiLookup();
                        break;
                    case "InfluencingField":
                        _SelraNiaExcelLogic.InfluencingFieldText();
                        break;
                    default:
                        LocalizedMessageBox.Show("Unkown Control Id: " + control.Id, _progId);
                        break;
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("{1}{1}Details:{1}{1}{0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
                _SelraNiaExcelLogic.Error(message, ex, false);
                LocalizedMessageBox.Show("An error occured in OnAction: " + message, _progId, MessageBoxExButtons.OK, MessageBoxIcon.Error);
            }
            // Runs even after an error, so button states are always queried again after any
            // action.
            InvalidateRibbon();
        }

        /// <summary>
        /// Only the "Delegate" toggle is handled; its pressed state is reported back through
        /// GetPressed after the invalidate.
        /// </summary>
        public void OnActionToggle(NetOffice.OfficeApi.IRibbonControl control, bool IsPressed)
        {
            switch (control.Id)
            {
                case "Delegate":
                    _SelraNiaExcelLogic.ChooseDelegate(control);
                    break;
            }
            InvalidateRibbon();
        }

        /// <summary>
        /// Checks for cell editing by trying to turn Interactive off and treating a failure as a
        /// sign that a cell is being edited. When Excel is already non-interactive, it returns
        /// false without probing. When the setter succeeds, Interactive is restored to true before
        /// returning false.
        /// </summary>
        public bool IsEditing()
        {
            if (!_excelApplication.Interactive)
            {
                return false;
            }

            try
            {
                // Attempt to leave interactive mode
                _excelApplication.Interactive = false;
            }
            catch
            {
                // We were in edit mode.
                return true;
            }

            // We were not edit mode.
            _excelApplication.Interactive = true;
            return false;
        }

        public bool GetEnabled(NetOffice.OfficeApi.IRibbonControl control)
        {
            // A control is enabled only when CanExcel is true and IPC is open. For WorkItem
            // exports, every control except "ResolveUsers" is then forced off. For example, with
            // CanExcel true and IPC open in a WorkItem report, "SyncFile" is false and
            // "ResolveUsers" is true. This rule can only disable a control, never enable it.
            bool enabled = false;
         
            if (_SelraNiaExcelLogic.CanExcel.HasValue && _SelraNiaExcelLogic.IsIpcOpen)
            {
                if (_SelraNiaExcelLogic.CanExcel.Value == true)
                {
                    enabled = true;
                }
            }

            if (_SelraNiaExcelLogic.ExcelFileInfo.ReportInfo.ExportType == ReportExportType.WorkItem && control.Id != "ResolveUsers")
            {
                enabled = false;
            }

            return enabled;
        }

        public string GetLabel(NetOffice.OfficeApi.IRibbonControl control)
        {
            string returnValue = "";
            // The start button's label comes from the shared strings because the logic is not
            // started yet; every other label comes from the logic.
            if (control.Id == "StartSelraNia")
            {
                returnValue = Strings.StartSelraNia;
            }
            else
            {
                returnValue = _SelraNiaExcelLogic.GetLabel(control);
            }
            return returnValue;
        }

        public bool GetPressed(NetOffice.OfficeApi.IRibbonControl control)
        {
            bool returnValue = false;

            // Only "Delegate" has a pressed state; every other control reports false.
            switch (control.Id)
            {
                case "Delegate":
                    returnValue = _SelraNiaExcelLogic.DelegateInUse;
                    break;
            }
            return returnValue;
        }

        #endregion

        #region Helper Functions

        [ComRegisterFunction]
        public static void RegisterFunction(Type type)
        {
            try
            {
                
                Assembly localAssembly = Assembly.GetAssembly(typeof(Addin));

                // Add the addin key under ClsIdRoot.  This is what allows
                // us to be COM Activated.
                //
                 RegistryKey keyComAddIn = Registry.ClassesRoot.CreateSubKey(@"CLSID\{" + type.GUID.ToString().ToUpper() + @"}\InprocServer32\1.0.0.0");
                keyComAddIn.SetValue("CodeBase", localAssembly.CodeBase);
                keyComAddIn.Close();

               keyComAddIn = Registry.ClassesRoot.CreateSubKey(@"CLSID\{" + type.GUID.ToString().ToUpper() + @"}\InprocServer32");
                keyComAddIn.SetValue("CodeBase", localAssembly.CodeBase);
                keyComAddIn.Close();

                keyComAddIn =
                    Registry.ClassesRoot.CreateSubKey(
                        @"Interface\{000C0601-0000-0000-C000-000000000046}");

                // A default value is written only when none exists, so an existing value is kept.
                string value = keyComAddIn.GetValue("") as string;

                if (value == null)
                {
                    keyComAddIn.SetValue("", "Office .NET Framework Lockback Bypass Key");
                }

                keyComAddIn.Close();

                // Now, create our addin key under the HKCU hive. CreateSubKey,
                // and OpenSubKey will create or open an existing key.
                // 
                Registry.CurrentUser.CreateSubKey(_addinOfficeRegistryKey + _progId);

                RegistryKey _addinKey = Registry.CurrentUser.OpenSubKey(_addinOfficeRegistryKey + _progId, true);
                // Convert.ToInt32 makes SetValue store LoadBehavior as a DWORD rather than a
                // string.
                _addinKey.SetValue("LoadBehavior", Convert.ToInt32(3));
                _addinKey.SetValue("FriendlyName", _addinFriendlyName);
                _addinKey.SetValue("Description", _addinDescription);
                _addinKey.Close();
            }
            catch (Exception ex)
            {
                string message = String.Format("{1}{1}Details:{1}{1}{0}", (ex.Message + Environment.NewLine + ex.StackTrace), Environment.NewLine);
                // Registration runs without a logic instance, so a new LogWrapper is created to
                // log the error.
                new LogWrapper().Error(message, ex, true);
                LocalizedMessageBox.Show("An error occured." + message, "Register " + _progId, MessageBoxExButtons.OK, MessageBoxIcon.Error);
            }
        }

        [ComUnregisterFunction]
        public static void UnregisterFunction(Type type)
        {
            try
            {
                // The false argument makes a missing key a no-op instead of throwing.
                Registry.ClassesRoot.DeleteSubKey(@"CLSID\{" + type.GUID.ToString().ToUpper() + @"}\Programmable",false);
                Registry.CurrentUser.DeleteSubKey(_addinOfficeRegistryKey + _progId,false);
            }
            catch (Exception ex)
            {
                LogWrapper logWrapper = new LogWrapper();
                string message = String.Format("{1}{1}Details:{1}{1}{0}", (ex.Message + Environment.NewLine + ex.StackTrace), Environment.NewLine);
                logWrapper.Error(message, ex, true);
                LocalizedMessageBox.Show("An error occured." + message, "Unregister " + _progId, MessageBoxExButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the text of the first manifest resource whose name contains fileName. Because it
        /// matches on a substring, "RibbonUI.xml" also matches a name prefixed with a namespace. If
        /// no name matches, an exception reaches the caller, which GetCustomUI catches.
        /// </summary>
        protected internal static string ReadRessourceFile(string fileName)
        {
            Assembly assembly = typeof(Addin).Assembly;
            string[] arr = assembly.GetManifestResourceNames();
            string resourceName = "";
            foreach (string name in arr)
            {
                if (name.Contains(fileName))
                {
                    resourceName = name;
                    break;
                }
            }
 
            Stream stream = assembly.GetManifestResourceStream(resourceName);
            if (stream == null)
            {
                throw new IOException("Error accessing resource Stream.");
            }
 
            StreamReader reader = new StreamReader(stream);
            if (reader == null)
            {
                throw new IOException("Error accessing resource File.");
            }
 
            string text = reader.ReadToEnd();
 
            stream.Close();
            reader.Close();
            return text;
        }
        #endregion

        #region AddinCommands

        /// <summary>
        /// Also reached from COM clients through AddInUtilities.IsStarted.
        /// </summary>
        public bool IsStarted()
        {
            return  IsABStarted;
        }

        /// <summary>
        /// The IsEditing result is not used; the call only makes the Interactive probe. A missing
        /// info sheet gives the license message, and CanExcel false gives the cannot-start message.
        /// Neither message is shown when CanExcel has no value. IsABStarted is set in every case
        /// that returns normally, so the ribbon switches to the full set of controls even after a
        /// message.
        /// </summary>
        public void InitAB(bool isOutlook)
        {

            IsEditing();
            _SelraNiaExcelLogic.InitAB(false);
            InvalidateRibbon();
            if (_SelraNiaExcelLogic.CanExcel.HasValue)
            {
                if (_SelraNiaExcelLogic.InfoSheet == null)
                {
                    LocalizedMessageBox.Show(Strings.NoExcelLicense, "", MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else if (_SelraNiaExcelLogic.CanExcel.Value == false)
                {
                    LocalizedMessageBox.Show(Strings.CannotStartSelraNia, "", MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
            }
            IsABStarted = true;
        }

        #endregion

    }
}
