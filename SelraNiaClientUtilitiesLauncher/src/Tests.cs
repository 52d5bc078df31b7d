/*
 * Runs a troubleshooting window that checks system and Office prerequisites, registers the
 * Outlook, Word and Excel add-ins, offers launch shortcuts, and closes Outlook, Word or the helper
 * process when required. It then runs a diagnostic test suite and, unless only diagnosing, starts
 * the chosen application. The caller sets the application with SetApplicationValues and the
 * DiagOnly, Reset, ResetIPC and ApplicationArgs flags, then calls Test. The tester raises its
 * events on a worker thread; each handler re-enters on the UI thread, updates the grid row
 * selected by index and records failures in errors or fixErrors. The static constructor builds the
 * add-in assembly names, install directories and the name-to-enum map before any instance exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.IO;
using SelraNia.Client.Utilities.Library;
using SelraNia.Client.Utilities.Library.Testers;
using SelraNia.Client.Utilities.Diagnostics;
using System.Threading;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using SelraNia.Client.Utilities.Launcher.Shell;
using System.Security.Principal;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Client.Utilities.SupportTool.Tools;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.Common.Utils;

namespace SelraNia.Client.Utilities.Launcher
{
    using Process = System.Diagnostics.Process;
	public class Tests : Form
	{
		#region Fields (16)
		 
        /// <summary>
        /// Row of the test now running. It starts at -1 so the first TestStart moves it to row 0;
        /// it assumes tests start in the order TestLoaded added their rows.
        /// </summary>
        private int index = -1;
        private string applicationName = string.Empty;
        private string applicationTitle = string.Empty;
		/// <summary>
		/// Messages of failed tests. They drive the summary text and whether the link click opens
		/// the support tool.
		/// </summary>
		private List<string> errors = new List<string>();
		/// <summary>
		/// Messages of fixes that failed. Any entry makes HasErrors true, whatever the DiagOnly
		/// setting.
		/// </summary>
		private List<string> fixErrors = new List<string>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ExternalAccessProvider externalAccessProvider = new ExternalAccessProvider();

	    #endregion Fields 
		#region Properties (16)

        public ExternalAccessProvider ExternalAccess
        {
            [DebuggerNonUserCode]
            protected get { return externalAccessProvider; }
            [DebuggerNonUserCode]
            set { externalAccessProvider = value; }
        }

		public bool Aborted
		{
			[DebuggerNonUserCode]
			get { return aborted; }
		}

		public bool DiagOnly
		{
			[DebuggerNonUserCode]
			get { return diagOnly; }
			[DebuggerNonUserCode]
			set { diagOnly = value; }
		}

        public string[] ApplicationArgs
        {
            [DebuggerNonUserCode]
            get { return applicationArgs; }
            [DebuggerNonUserCode]
            set { applicationArgs = value; }
        }
		/// <summary>
		/// Specifies whether the application is currently running or not.
		/// </summary>
        private bool ApplicationIsRunning
		{
            get 
			{
                if (ProcessHelper.GetProcessInstancesInCurrentSession(ApplicationName).Length >= 1)
					return true;
				return false;
			}
		}

        /// <summary>
        /// Reset makes Test close both Outlook and Word, kill the helper process, skip shortcut
        /// creation and skip relaunching the application at the end.
        /// </summary>
        public bool Reset { get { return reset; } set { reset = value; } }

		/// <summary>
		/// Lets external applications know if there were any errors in the diagnostics.
		/// </summary>
        public bool HasErrors { get { return fixErrors.Count > 0 || (diagOnly && errors.Count > 0); } }

        public string ApplicationName { [DebuggerNonUserCode] get { return applicationName; } [DebuggerNonUserCode] set { applicationName = value; } }

        /// <summary>
        /// Reads the TargetDir value under the install key in HKLM. It yields an empty string when
        /// the key or the value is missing, so callers must accept "".
        /// </summary>
        private static string TargetDir
        {
            get
            {
                string value = string.Empty;
                RegistryKey rkey = Registry.LocalMachine.OpenSubKey(InstallRegistryKey);
                if (rkey != null)
                {
                    object obj = rkey.GetValue(TargetDirValue);
                    if (obj != null)
                        value = obj.ToString();
                }
                return value;
            }
        }

        private static string SourceDir
        {
            get
            {
                string value = string.Empty;
                RegistryKey rkey = Registry.LocalMachine.OpenSubKey(InstallRegistryKey);
                if (rkey != null)
                {
                    object obj = rkey.GetValue(SourceDirValue);
                    if (obj != null)
                        value = obj.ToString();
                }
                return value;
            }

        }


        public bool ResetIPC { get { return resetIpc; } set { resetIpc = value; } }

        /// <summary>
        /// The comparison ignores case, so the lowercased name set by SetApplicationValues still
        /// matches.
        /// </summary>
        public bool IsOutlook { get { return applicationName.Equals("Outlook", StringComparison.CurrentCultureIgnoreCase); } }

        /// <summary>
        /// Compares with the process name "Winword", not the display name, so
        /// SetApplicationValues("WINWORD") makes this true.
        /// </summary>
        public bool IsWord { get { return applicationName.Equals(WordProcess, StringComparison.CurrentCultureIgnoreCase); } }

	    #endregion Properties 

        /// <summary>
        /// Static field initializers run before this body, so enumList and unCloseApplication
        /// already exist when InitialEnum adds to them.
        /// </summary>
        static Tests()
        {
            InitialAssemblyNames();
            InitialDirectories();
            InitialEnum();
        }

		#region Constructors (1)

		public Tests()
		{
			InitializeComponent();
		}

	    #endregion Constructors 

		#region Methods (62)

        // Private Methods (62)

		private void tester_TestLoaded(string testName)
		{
			// Runs once per loaded test, adding a row with a gray bullet. Row order here fixes
			// which row each later TestStart reaches through index.
			int rowIndex = dataGridView1.Rows.Add();
			DataGridViewRow row = dataGridView1.Rows[rowIndex];
			row.Cells[cTestName].Value = testName;
			row.Cells[cStatus].Value = Properties.Resources.bullet_ball_gray;
			dataGridView1.Refresh();
		}

		private void tester_TestStart(string testName)
		{
			// Advances to the next row. With three tests loaded, the starts move index 0, 1, 2,
			// matching rows added by TestLoaded.
			index++;
			DataGridViewRow row = dataGridView1.Rows[index];
			row.Selected = true;
			row.Cells[cTestName].Value = testName;
			row.Cells[cStatus].Value = Properties.Resources.bullet_triangle_blue;
			dataGridView1.Refresh();
		}
		
		private void tester_TestsStart()
		{

		}

		private void tester_TestsFinish()
		{
			// Outside diag-only mode the window closes as soon as all tests finish, and the
			// application is relaunched unless this run was a reset.
			if (!DiagOnly)
			{
				this.Close();
                if (!reset)
                    StartApplication();
			}

			DataGridViewSelectedRowCollection col = dataGridView1.SelectedRows;
			if (col != null && col.Count > 0)
				col[0].Selected = false;

			// Only test failures count in the summary. One failure gives "Troubleshooting is
			// complete. With one error."; three give "... With errors."; failed fixes alone leave
			// the plain text.
			headerLabel.Text = "Troubleshooting is complete.";
			if (errors.Count == 1)
			{
				headerLabel.Text += " With one error.";

			}
			else if (errors.Count > 1)
			{
				headerLabel.Text += " With errors.";
			}
			// An empty line separates earlier failure messages from the summary line appended
			// next.
			if (messagesList.Items.Count > 0)
				messagesList.Items.Add(string.Empty);
			messagesList.Items.Add(headerLabel.Text);
			messagesList.Visible = true;
			btnOK.Visible = true;

			btnSupport.Visible = true;
        }

		private void linkLabel1_Click(object sender, EventArgs e)
		{
            if (errors.Count > 0)
                StartSupportTool();
            else
                StartApplication();

			this.Close();
		}
		private void tester_TestPass()
		{
			dataGridView1.Rows[index].Cells[cStatus].Value = Properties.Resources.pass;
			dataGridView1.Refresh();
		}

		private void tester_TestFinish()
		{
		}

		private void tester_TestFail(string message)
		{
			// The failure is recorded in errors, shown as the row error icon and tooltips, and
			// appended to the messages list, which becomes visible.
			errors.Add(message);
			DataGridViewRow row = dataGridView1.Rows[index];
			row.ErrorText = message;
			row.Cells[cStatus].ToolTipText = message;
			row.Cells[cTestName].ToolTipText = message;
			row.Cells[cStatus].Value = Properties.Resources.fail;
			messagesList.Items.Add(message);
			messagesList.Visible = true;
			dataGridView1.Refresh();
		}

		private void tester_FixStart()
		{
			dataGridView1.Rows[index].Cells[cStatus].Value = Properties.Resources.warning;
			dataGridView1.Refresh();
		}

		private void tester_FixPass()
		{
			// fixed
			DataGridViewRow row = dataGridView1.Rows[index];
			row.Cells[cStatus].Value = Properties.Resources.testfixed;
			// Appends to whatever tooltip the status cell already holds, so a cell carrying a
			// failure message ends as that message followed by " (Fixed)".
			row.Cells[cStatus].ToolTipText += " (Fixed)";
			dataGridView1.Refresh();
		}

		private void tester_FixFail(string message)
		{
			// A failed fix goes into fixErrors, so HasErrors becomes true. Unlike a test failure
			// it is not added to the messages list.
			fixErrors.Add(message);
			DataGridViewRow row = dataGridView1.Rows[index];
			row.Cells[cStatus].ToolTipText = message;
			row.Cells[cTestName].ToolTipText = message;
			row.Cells[cStatus].Value = Properties.Resources.fail;
			dataGridView1.Refresh();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.Close();
		}

        private bool aborted = false;
        private bool diagOnly = false;
        private string[] applicationArgs = null;
        private ApplicationEnum appEnum;
        private bool reset = false;
        private bool resetIpc = false;
        /// <summary>
        /// These names must equal the Name of the grid columns set in InitializeComponent, because
        /// cells are looked up by column name.
        /// </summary>
        private const string cTestName = "TestName";
		private const string cStatus = "Status";
        private const string Outlook = "Outlook";
        private const string OutlookProcess = "Outlook";
        static string sourceDir = string.Empty;
        static string targetDir = string.Empty;
        private const string Word = "Word";
        private const string WordProcess = "Winword";
        private const string ErrorMessage = "{0} is running and needs to be closed before continuing.\n'Abort' to close this window.\n'Retry' to try again after you close {0} manually.\n'Ignore' to force closure and continue.";
        private const string ErrorCaption = "{0} is running";
        private const string outlookLinkName = "Outlook with SelraNia";
        private const string wordLinkName = "Word with SelraNia";
        private const string quickLaunchFolder = @"Microsoft\\Internet Explorer\\Quick Launch";
        private const string InstallRegistryKey = @"Software\SelraNia\SelraNia";
        const string SourceDirValue = "SourceDir";
        const string TargetDirValue = "TargetDir";
        static string OutlookAddinAssemblyName = "SelraNia.Office.OutlookAddIn";
        static string WordAddinAssemblyName = "SelraNia.Document.WordAddin";
        static string WordStarterAddinAssemblyName = "SelraNia.Document.WordStarterAddin";
        static string ExcelAddinAssemblyName = "SelraNia.Office.ExcelAddin";
        static string OutlookAddinAssemblyFullName = string.Empty;
        static string WordAddinAssemblyFullName = string.Empty;
        static string WordStarterAddinAssemblyFullName = string.Empty;
        static string ExcelAddinAssemblyFullName = string.Empty;
        const string outlookLinkArgs = "outlook";
        const string wordLinkArgs = "winword";
        private const string clientIconsFile = "SelraNia.Client.Icons.dll";
        const int outlookIconIndex = 0;
        const int wordIconIndex = 1;
        /// <summary>
        /// Maps the lowercased enum names "outlook" and "winword" to their ApplicationEnum values;
        /// any other key throws on lookup.
        /// </summary>
        static Dictionary<string, ApplicationEnum> enumList = new Dictionary<string, ApplicationEnum>();
        static List<string> unCloseApplication = new List<string>();

        /// <summary>
        /// Reads appEnum and applicationName, so SetApplicationValues should run first. Steps run
        /// in order: Word 2003 patch, system checks, Office checks, add-in registration, protocol
        /// key, shortcuts, closing applications, then the test run. Aborted is set only when the
        /// user answers No to a prerequisite prompt.
        /// </summary>
        public void Test()
        {
            if (AddinHelper.IsInstalledForWord())
            {
                PreReqsTool preReqsTool = new PreReqsTool();
                // The Word 2003 patch is registered only when launching Word, the Word add-in is
                // installed and the prerequisite tool reports Word 2003. A failure only shows a
                // message and the run continues.
                if (appEnum == ApplicationEnum.WinWord && preReqsTool.CheckWord2003())
                {
                    try
                    {
                        RegistrationHelper.RegisterWord2003Patch();
                    }
                    catch (Exception ex)
                    {
                        LocalizedMessageBox.Show(ex.Message, "SelraNia", MessageBoxExButtons.OKCancel, false, "Register Word 2003 Failed");
                    }
                }
            }

            SystemPrerequisitesTester systemTester = new SystemPrerequisitesTester();
            try
            {
                systemTester.Test();
            }
            catch (Exception ex)
            {
                // Only an inner PreqException is examined; any other exception from the system
                // check is ignored and the run continues.
                PreqException preqException = ex.InnerException as PreqException;
                if (preqException != null)
                {
                    // ErrorCode is a bit set, so both the OS and the .NET Framework prompts can
                    // appear in turn. Only a No answer aborts; Yes and Cancel both continue.
                    if ((preqException.ErrorCode & PreqErrorCode.OperatingSystem) != 0 && LocalizedMessageBox.Show(string.Format(Properties.Resources.PreqOS, (preqException.PreqDetails as PreqSystemExceptionDetails).MinOSSP), "SelraNia", MessageBoxExButtons.YesNoCancel, true, "OSPrerequisites") == DialogResultEx.No)
                    {
                        aborted = true;
                        return;
                    }
                    if ((preqException.ErrorCode & PreqErrorCode.NetFramework) != 0 && LocalizedMessageBox.Show(Properties.Resources.PreqNETFramework, "SelraNia", MessageBoxExButtons.YesNoCancel, true, "NetFrameworkPrerequisites") == DialogResultEx.No)
                    {
                        aborted = true;
                        return;
                    }
                }
            }

            OfficePrerequisitesTester officeTester = new OfficePrerequisitesTester();
            try
            {
                officeTester.Test();
            }
            catch (Exception ex)
            {
                PreqException preqException = ex.InnerException as PreqException;
                // Same pattern for Office: the prompt appears only when the Office bit is set, and
                // only No stops the run.
                if (preqException != null && (preqException.ErrorCode & PreqErrorCode.Office) != 0 && LocalizedMessageBox.Show(Properties.Resources.PreqOffice, "SelraNia", MessageBoxExButtons.YesNoCancel, true, "OfficePrerequisites") == DialogResultEx.No)
                {
                    aborted = true;
                    return;
                }
            }

            bool addinsRegistered = true;
            // All registrations share one try block, so if the Outlook registration throws, the
            // Word and Excel registrations are not attempted. Each add-in's COM assembly is
            // registered before its add-in entry.
            try
            {
                if (AddinHelper.IsInstalledForOutlook())
                {
                    RegistrationHelper.RegisterCom(OutlookAddinAssemblyFullName);
                    RegistrationHelper.RegisterOutlookAddIn();
                }
                if (AddinHelper.IsInstalledForWord())
                {
                    RegistrationHelper.RegisterCom(WordStarterAddinAssemblyFullName);
                    RegistrationHelper.RegisterCom(WordAddinAssemblyFullName);
                    RegistrationHelper.RegisterWordAddIns(true);
                }
                if (AddinHelper.IsInstalledForExcel(ExcelAddinAssemblyName))
                {
                    RegistrationHelper.RegisterCom(ExcelAddinAssemblyFullName);
                    RegistrationHelper.RegisterExcelAddIn();
                }
            }
            catch (Exception ex)
            {
                LocalizedMessageBox.Show(ex.Message, "SelraNia", MessageBoxExButtons.OKCancel, false, "Register Addins Failed");
                addinsRegistered = false;
            }

            try
            {
                // Sets WarnOnOpen to 0 for the "selrania" protocol under the current user. Any
                // failure is only logged, so the diagnostics still run.
                using (RegistryKey protocolExecute = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Internet Explorer\ProtocolExecute"))
                {
                    using (RegistryKey protocolKey = protocolExecute.CreateSubKey("selrania"))
                    {
                        protocolKey.SetValue("WarnOnOpen", 0, RegistryValueKind.DWord);
                        protocolKey.Close();
                    }
                    protocolExecute.Close();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Warn("Failed to modify ProtocolExecute registry key.", ex);
            }

            // Shortcuts are offered only when every registration succeeded and this is not a
            // reset.
            if (addinsRegistered && !reset)
                CreateABShortcuts();

            if (!diagOnly)
            {
                // Running applications are closed only when not diagnosing and either resetting or
                // launching Outlook. A Word launch without reset goes straight to the tests.
                if (reset || ApplicationName.Equals("Outlook", StringComparison.CurrentCultureIgnoreCase))
                {
                    bool closingAborted;
                    HandleApplicationClosing(out closingAborted);
                    if (closingAborted)
                    {
                        this.Close();
                        return;
                    }
                }
            }

            // RegisterEvents must come first: it creates the tester and loads the tests, which
            // fills the grid rows RunTests later reaches by index.
            RegisterEvents();
            RunTests();

            // RunTests returns once the worker thread starts, so this message can appear while
            // tests are still running.
            if (reset)
                LocalizedMessageBox.Show("SelraNia was Restarted.", "SelraNia", MessageBoxExButtons.OK);
        }

        /// <summary>
        /// Decides which applications to close, asks the user through the files-in-use dialog, and
        /// kills the helper process only when the user did not abort.
        /// </summary>
        private void HandleApplicationClosing(out bool aborted)
        {
            aborted = false;
            bool isOldVersion;
            Process[] ipcProcesses = GetIPCProcess(out isOldVersion);
            string[] processNames = new string[] { "Outlook" };
            // A helper version mismatch or a reset widens the list. Example: reset with no Outlook
            // add-in gives {"Winword"}; with it, {"Outlook", "Winword"}.
            if (isOldVersion || reset)
            {
                if (AddinHelper.IsInstalledForOutlook())
                    processNames = new string[] { "Outlook", WordProcess };
                else
                    processNames = new string[] { WordProcess };
            }

            // The helper processes were captured before the dialog, so the kill acts on the
            // instances seen at that moment.
            aborted = CloseApplications(processNames);
            if (!aborted)
            {
                // ResetIPC alone also forces the kill, even when the versions match and no reset
                // was asked for.
                if (isOldVersion || reset || ResetIPC)
                    KillIPCProcess(ipcProcesses);
            }
        }

        private string GetOutlookPath()
        {
            string value = string.Empty;
            RegistryKey rkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail\Microsoft Outlook\shell\open\command", false);
            if (rkey != null)
            {
                object obj = rkey.GetValue(string.Empty);
                if (obj != null)
                    value = obj.ToString();
            }
            return GetFileNameFromString(value);
        }

        private string GetFileNameFromString(string path)
        {
            path = path.Replace("\"", string.Empty);
            StringBuilder fileName = new StringBuilder();
            foreach (char c in path)
            {
                fileName.Append(c);
                if (File.Exists(fileName.ToString()))
                    return fileName.ToString();
            }
            throw new ArgumentException(string.Format("'{0}' does not contain an existing file name", path));
        }

        /// <summary>
        /// The support tool is expected under a Tools folder below the install path that BaseTester
        /// reports.
        /// </summary>
        private void StartSupportTool()
        {
            string basePath = BaseTester.GetSelraNiaPath();
            string relativePath = @"Tools\SelraNia.Client.Utilities.SupportTool.exe";
            string supportToolPath = Path.Combine(basePath, relativePath);
            Process.Start(new ProcessStartInfo() { FileName = supportToolPath });
        }

        private void StartApplication()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = applicationName;
            // Explicit arguments win and are joined with single spaces; with none, the
            // per-application setting is used, which throws for names other than Outlook or Word.
            if (applicationArgs != null && applicationArgs.Length != 0)
                startInfo.Arguments = string.Join(" ", applicationArgs);
            else
                startInfo.Arguments = GetArgumentsFromSettings();
            Process.Start(startInfo);
        }

        private void RegisterEvents()
        {
            // Each call creates a new tester. OnlyCanBeFixed is the inverse of DiagOnly, and every
            // event goes to a wrapper that marshals onto the UI thread.
            tester = PreqTester.CreateTester();
            tester.OnlyCanBeFixed = !DiagOnly;
            tester.FixFail += new EventHandler<PreqEventArgs>(tester_FixFail);
            tester.FixPass += new EventHandler<PreqEventArgs>(tester_FixPass);
            tester.FixStart += new EventHandler<PreqEventArgs>(tester_FixStart);
            tester.TestFail += new EventHandler<PreqEventArgs>(tester_TestFail);
            tester.TestFinish += new EventHandler<PreqEventArgs>(tester_TestFinish);
            tester.TestPass += new EventHandler<PreqEventArgs>(tester_TestPass);
            tester.TestsFinish += new EventHandler(tester_TestsFinish);
            tester.TestsStart += new EventHandler(tester_TestsStart);
            tester.TestStart += new EventHandler<PreqEventArgs>(tester_TestStart);
            tester.TestLoaded += new EventHandler<PreqEventArgs>(tester_TestLoaded);
            // Loading raises TestLoaded for each test, which adds the grid rows before any test
            // starts.
            tester.LoadTests(appEnum);
        }

        /// <summary>
        /// Any exception from the run is written to the Windows event log instead of escaping the
        /// worker thread.
        /// </summary>
        private void RunTestsAsync() //making this async so we don't show the form as not responding and got disposed by the window manager.
        {
            try
            {
                tester.RunTests();
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry("SelraNia Launcher", ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void RunTests()
		{
			// A new Thread is a foreground thread by default, so the process keeps running until
			// the test run ends even after the window closes.
			Thread t = new Thread(RunTestsAsync);
			t.Start();
		}

        protected override void OnClosed(EventArgs e)
		{
			// tester is still null if the window closes before RegisterEvents, such as when the
			// user aborts the closing dialog.
			if (this.tester != null)
				this.tester.Abort();
			base.OnClosed(e);
		}

        /// <summary>
        /// Returns every helper process in the current session. isOldVersion is true only when such
        /// processes exist and their recorded file version differs from this launcher's.
        /// </summary>
        private Process[] GetIPCProcess(out bool isOldVersion)
        {
            isOldVersion = false;
            Process[] ps = ProcessHelper.GetProcessInstancesInCurrentSession(IPC_PROCESS_NAME);
            if (ps.Length == 0)
            {
                Log.ClientLog.Info("IPC is not running in the current session.");
                return ps;
            }

            string fv = GetIPCFileVersion();
            string curFV = Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion;

            if (fv != null && fv == curFV)
            {
                Log.ClientLog.InfoFormat("Launcher/IPC file version: {0}", curFV);
                return ps;
            }
            // An unreadable version (null) also counts as old, logged as "[Unknown]".
            isOldVersion = true;
            Log.ClientLog.InfoFormat("Launcher file version: {0}. IPC file version: {1}.", curFV, fv == null ? "[Unknown]" : fv);
            return ps;
        }

        /// <summary>
        /// Each process gets up to IPC_PROCESS_KILL_RETRY_COUNT attempts, waiting 500 ms after each
        /// failure. Returns true once a kill succeeds; returns false for an empty array or when no
        /// attempt succeeded.
        /// </summary>
        private bool KillIPCProcess(Process[] ps)
        {
            try
            {
                foreach (Process p in ps)
                {
                    int retryCount = 0;
                    while (true)
                    {
                        retryCount++;
                        // The counter is checked before each try, so attempts 1 to 10 run and the
                        // eleventh pass breaks to the next process.
                        if (retryCount > IPC_PROCESS_KILL_RETRY_COUNT)
                            break;
                        try
                        {
                            int pId = p.Id;
                            p.Kill();
                            Log.ClientLog.Info(string.Format("IPC process killed (id {0})", pId));
                            return true;
                        }
                        catch (Exception ex)
                        {
                            Log.ClientLog.Warn("Error while trying to kill the IPC process.", ex);
                            System.Threading.Thread.Sleep(500);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error while trying to kill the IPC process.", ex);
            }
            return false;
        }

        /// <summary>
        /// Returns null on any failure, so callers treat a missing version as a mismatch.
        /// </summary>
        private string GetIPCFileVersion()
        {
            try
            {
                return AddinHelper.GetIPCFileVersionFromAppDataFolder();
            }
            catch (Exception ex)
            {
                // A missing version file surfaces as an inner FileNotFoundException and is logged
                // only at Info level.
                if (ex.InnerException != null && ex.InnerException is FileNotFoundException)
                    Log.ClientLog.Info("IPC File version file does not exist.");
                else
                    Log.ClientLog.Warn("Error reading the IPC file version.", ex);
            }
            return null;
        }

        /// <summary>
        /// The dialog result is inverted: false from Display means the user aborted, and this
        /// returns true.
        /// </summary>
        private bool CloseApplications(string[] processNames)
        {
            return (!FilesInUseDialog.Display(null, applicationTitle, processNames));
        }

        private void KillApplication()
        {
            while (ApplicationIsRunning)
            {
                foreach (Process p in ProcessHelper.GetProcessInstancesInCurrentSession(applicationName))
                {
                    try
                    {
                        p.Kill();
                        Thread.Sleep(1000);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The name is lowercased before the lookup. Names other than "outlook" or "winword" throw
        /// KeyNotFoundException from enumList. The title is set only for Outlook or Word.
        /// </summary>
        public void SetApplicationValues(string appName)
        {
            this.applicationName = appName.ToLower();

            if (this.IsOutlook)
            {
                this.applicationTitle = Outlook;
            }
            else if (this.IsWord)
            {
                this.applicationTitle = Word;
            }

            appEnum = enumList[applicationName.ToLower()];
        }

        private ApplicationEnum GetApplicationEnum(string appName)
        {
            return enumList[appName.ToLower()];
        }

        private static void InitialEnum()
        {
            // Keys are built from the enum names lowercased, so SetApplicationValues must
            // lowercase its input to match.
            enumList.Add(ApplicationEnum.Outlook.ToString().ToLower(), ApplicationEnum.Outlook);
            enumList.Add(ApplicationEnum.WinWord.ToString().ToLower(), ApplicationEnum.WinWord);
            unCloseApplication.Add(ApplicationEnum.WinWord.ToString().ToLower());
        }

        /// <summary>
        /// Copies the registry install paths once per process; later registry changes are not seen.
        /// </summary>
        private static void InitialDirectories()
        {
            sourceDir = SourceDir;
            targetDir = TargetDir;
        }

        private static void InitialAssemblyNames()
        {
            string executingAssemblyFullName = Assembly.GetExecutingAssembly().FullName;
            string executingAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;

            OutlookAddinAssemblyFullName = executingAssemblyFullName.Replace(executingAssemblyName, OutlookAddinAssemblyName);
            WordAddinAssemblyFullName = executingAssemblyFullName.Replace(executingAssemblyName, WordAddinAssemblyName);
            WordStarterAddinAssemblyFullName = executingAssemblyFullName.Replace(executingAssemblyName, WordStarterAddinAssemblyName);
            ExcelAddinAssemblyFullName = executingAssemblyFullName.Replace(executingAssemblyName, ExcelAddinAssemblyName);
        }


        /// <summary>
        /// Shortcuts start this launcher with "outlook" or "winword" as the argument, from its own
        /// folder, using icon 0 or 1 of the icons library.
        /// </summary>
        private void CreateABShortcuts()
        {
            string executableLocation = Assembly.GetExecutingAssembly().Location;
            string workingDir = Path.GetDirectoryName(executableLocation);
            string outLinkDesc = "Starts Outlook with SelraNia";
            string wordLinkDesc = "Starts Word with SelraNia";

            bool desktopShortcutExist = IsABShortCutExist(GetDesktopDirectory());
            bool quickLaunchShortcutExist = IsABShortCutExist(GetQuickLaunchDirectory());

            // The user is asked when either location lacks a needed shortcut; a Yes writes both
            // locations again, replacing shortcuts that already exist.
            if (!desktopShortcutExist || !quickLaunchShortcutExist)
            {
                DialogResultEx result = LocalizedMessageBox.Show("Would you like to add a shortcuts to start SelraNia on your desktop and QuickLaunch toolbar?", "SelraNia", MessageBoxExButtons.YesNo, true, "DesktopShorcut");
                try
                {
                    // Any exception here stops the remaining shortcuts with no message to the
                    // user.
                    if (result == DialogResultEx.Yes)
                    {
                        // Outlook shortcuts are made only when the Outlook add-in is installed;
                        // Word shortcuts are always made.
                        if (AddinHelper.IsInstalledForOutlook())
                        {
                            CreateShortcut(executableLocation, outlookLinkArgs, workingDir, outlookIconIndex, outLinkDesc, ShellLink.LinkDisplayMode.Normal, GetDesktopLinkPath(outlookLinkName));
                            CreateShortcut(executableLocation, outlookLinkArgs, workingDir, outlookIconIndex, outLinkDesc, ShellLink.LinkDisplayMode.Normal, GetQuickLaunchLinkPath(outlookLinkName));
                        }

                        CreateShortcut(executableLocation, wordLinkArgs, workingDir, wordIconIndex, wordLinkDesc, ShellLink.LinkDisplayMode.Normal, GetDesktopLinkPath(wordLinkName));
                        CreateShortcut(executableLocation, wordLinkArgs, workingDir, wordIconIndex, wordLinkDesc, ShellLink.LinkDisplayMode.Normal, GetQuickLaunchLinkPath(wordLinkName));
                    }
                }
                catch (Exception)
                { }
            }

        }

        /// <summary>
        /// Returns true only when every needed shortcut is present in the folder; the Outlook one
        /// is needed only when the Outlook add-in is installed.
        /// </summary>
        private bool IsABShortCutExist(string path)
        {
            if (AddinHelper.IsInstalledForOutlook())
            {
                if (File.Exists(Path.Combine(path, "Outlook with SelraNia.lnk")) == false)
                    return false;
            }

            if (File.Exists(Path.Combine(path, "Word with SelraNia.lnk")) == false)
                return false;

            return true;
        }

        private string GetDesktopLinkPath(string filename)
        {
            // See http://support.microsoft.com/kb/310294
            string path = null;
            try
            {
                // Uses the per-user Desktop value from Shell Folders; a missing key or value, or
                // any other error, falls back to the DesktopDirectory special folder.
                RegistryKey shellFolders = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
                if (shellFolders == null)
                    throw new Exception(@"Can't find 'Shell Folders' registry key.");
                path = shellFolders.GetValue("Desktop") as string;
                if (path == null)
                    throw new Exception(@"Can't find 'Common Desktop' registry value.");
            }
            catch (Exception)
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }
            return Path.Combine(path, filename + ".lnk");
        }

        private string GetQuickLaunchLinkPath(string filename)
        {
            return Path.Combine(GetQuickLaunchDirectory(), filename + ".lnk");
        }

        /// <summary>
        /// The Quick Launch folder sits under the roaming application data folder.
        /// </summary>
        private string GetQuickLaunchDirectory()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), quickLaunchFolder);
        }

        private string GetDesktopDirectory()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }
        private void CreateShortcut(string targetPath, string arguments, string workingDirectory, int iconIndex, string description, ShellLink.LinkDisplayMode displayMode, string linkPath)
        {
            using (ShellLink shortcut = new ShellLink())
            {
                shortcut.Target = targetPath;
                shortcut.Arguments = arguments;
                shortcut.WorkingDirectory = workingDirectory;
                // The icon file is looked up in targetDir from the registry; when that is empty,
                // the path is just the file name.
                shortcut.IconPath = Path.Combine(targetDir, clientIconsFile);
                shortcut.IconIndex = iconIndex;
                shortcut.Description = description;
                shortcut.DisplayMode = displayMode;
                shortcut.Save(linkPath);
            }
        }

        /// <summary>
        /// Only Outlook and Word have configured defaults; any other name throws
        /// NotSupportedException.
        /// </summary>
        private string GetArgumentsFromSettings()
        {
            if (IsOutlook)
                return Properties.Settings.Default.OutlookArguments;

            if (IsWord)
                return Properties.Settings.Default.WordArguments;

            throw new NotSupportedException(string.Format("No arguments are configured for '{0}'.", applicationName));
        }

        #region Threaded GUI Update Handlers

        /// <summary>
        /// Each wrapper below runs on the tester's thread. Invoke blocks until the UI method
        /// finishes, so grid updates and index changes happen in event order.
        /// </summary>
        private void tester_TestStart(object sender, PreqEventArgs e)
        {
            // Send to the main UI thread
            if (this.InvokeRequired)
            {
                // The test name is taken here, on the worker thread, and passed as the argument to
                // the UI-thread overload.
                this.Invoke(new Action<string>(tester_TestStart), e.Tester.Name);
                return;
            }
            tester_TestStart(e.Tester.Name);
        }

        private void tester_TestsStart(object sender, EventArgs e)
        {
            // Send to the main UI thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(tester_TestsStart));
                return;
            }
            tester_TestsStart();
        }

        private void tester_TestsFinish(object sender, EventArgs e)
        {
            // Send to the main UI thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(tester_TestsFinish));
                return;
            }
            tester_TestsFinish();
        }

        private void tester_TestPass(object sender, PreqEventArgs e)
        {
            // Send to the main UI thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(tester_TestPass));
                return;
            }
            tester_TestPass();
        }

        private void tester_TestFinish(object sender, PreqEventArgs e)
        {
            // Send to the main UI thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(tester_TestFinish));
                return;
            }
            tester_TestFinish();
        }

        private void tester_TestFail(object sender, PreqEventArgs e)
        {
            // Send to the main UI thread
            if (this.InvokeRequired)
            {
                // Only the message text of the PreqException crosses to the UI thread.
                this.Invoke(new Action<string>(tester_TestFail), e.PreqException.Message);
                return;
            }
            tester_TestFail(e.PreqException.Message);
        }

        private void tester_FixStart(object sender, PreqEventArgs e)
        {
            // Send to the main UI thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(tester_FixStart));
                return;
            }
            tester_FixStart();
        }

        private void tester_FixPass(object sender, PreqEventArgs e)
        {
            // Send to the main UI thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(tester_FixPass)); ;
                return;
            }
            tester_FixPass();

        }

        private void tester_FixFail(object sender, PreqEventArgs e)
        {
            // Send to the main UI thread
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(tester_FixFail), e.PreqException.Message);
                return;
            }
            tester_FixFail(e.PreqException.Message);
        }

        private void tester_TestLoaded(object sender, PreqEventArgs e)
        {
            // Send to the main UI thread
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(tester_TestLoaded), e.Tester.Name);
                return;
            }
            tester_TestLoaded(e.Tester.Name);
        }

        private void btnSupport_Click(object sender, EventArgs e)
        {
            StartSupportTool();
        }

        #endregion Threaded GUI Update Handlers

        private void btnOutlook_Click(object sender, EventArgs e)
        {
            StartApplication();
        }


        

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposes the designer container when disposing; the base Form then releases its own
		/// handles.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle(); ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Tests)); this.dataGridView1 = new System.Windows.Forms.DataGridView(); this.Status = new System.Windows.Forms.DataGridViewImageColumn(); this.TestName = new System.Windows.Forms.DataGridViewTextBoxColumn(); this.panel1 = new System.Windows.Forms.Panel(); this.btnOutlook = new System.Windows.Forms.Button(); this.btnSupport = new System.Windows.Forms.Button(); this.btnOK = new System.Windows.Forms.Button(); this.messagesList = new System.Windows.Forms.ListBox(); this.headerLabel = new System.Windows.Forms.Label(); ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit(); this.panel1.SuspendLayout(); this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false; this.dataGridView1.AllowUserToDeleteRows = false; this.dataGridView1.AllowUserToResizeColumns = false; this.dataGridView1.AllowUserToResizeRows = false; dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250))))); this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle5; this.dataGridView1.BackgroundColor = System.Drawing.Color.White; this.dataGridView1.ColumnHeadersVisible = false; this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Status,
            this.TestName}); this.dataGridView1.GridColor = System.Drawing.Color.Silver; this.dataGridView1.Location = new System.Drawing.Point(12, 36); this.dataGridView1.MultiSelect = false; this.dataGridView1.Name = "dataGridView1"; this.dataGridView1.ReadOnly = true; this.dataGridView1.RowHeadersVisible = false; this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect; this.dataGridView1.Size = new System.Drawing.Size(362, 198); this.dataGridView1.TabIndex = 0;
            // 
            // Status
            // 
            this.Status.HeaderText = "Status"; this.Status.Name = "Status"; this.Status.ReadOnly = true; this.Status.Resizable = System.Windows.Forms.DataGridViewTriState.False; this.Status.Width = 20;
            // 
            // TestName
            // 
            this.TestName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill; this.TestName.HeaderText = "Test Name"; this.TestName.Name = "TestName"; this.TestName.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke; this.panel1.Controls.Add(this.btnOutlook); this.panel1.Controls.Add(this.btnSupport); this.panel1.Controls.Add(this.btnOK); this.panel1.Controls.Add(this.messagesList); this.panel1.Controls.Add(this.headerLabel); this.panel1.Controls.Add(this.dataGridView1); this.panel1.Dock = System.Windows.Forms.DockStyle.Fill; this.panel1.Location = new System.Drawing.Point(0, 0); this.panel1.Name = "panel1"; this.panel1.Size = new System.Drawing.Size(386, 375); this.panel1.TabIndex = 1;
            // 
            // btnOutlook
            // 
            this.btnOutlook.BackColor = System.Drawing.SystemColors.Control; this.btnOutlook.Location = new System.Drawing.Point(12, 343); this.btnOutlook.Name = "btnOutlook"; this.btnOutlook.Size = new System.Drawing.Size(97, 23); this.btnOutlook.TabIndex = 4; this.btnOutlook.Text = "Start SelraNia"; this.btnOutlook.UseVisualStyleBackColor = false; this.btnOutlook.Visible = false; this.btnOutlook.Click += new System.EventHandler(this.btnOutlook_Click);
            // 
            // btnSupport
            // 
            this.btnSupport.BackColor = System.Drawing.SystemColors.Control; this.btnSupport.Location = new System.Drawing.Point(218, 343); this.btnSupport.Name = "btnSupport"; this.btnSupport.Size = new System.Drawing.Size(75, 23); this.btnSupport.TabIndex = 4; this.btnSupport.Text = "Support"; this.btnSupport.UseVisualStyleBackColor = false; this.btnSupport.Visible = false; this.btnSupport.Click += new System.EventHandler(this.btnSupport_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.SystemColors.Control; this.btnOK.Location = new System.Drawing.Point(299, 343); this.btnOK.Name = "btnOK"; this.btnOK.Size = new System.Drawing.Size(75, 23); this.btnOK.TabIndex = 4; this.btnOK.Text = "Close"; this.btnOK.UseVisualStyleBackColor = false; this.btnOK.Visible = false; this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // messagesList
            // 
            this.messagesList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; this.messagesList.FormattingEnabled = true; this.messagesList.HorizontalScrollbar = true; this.messagesList.IntegralHeight = false; this.messagesList.Location = new System.Drawing.Point(12, 240); this.messagesList.Name = "messagesList"; this.messagesList.SelectionMode = System.Windows.Forms.SelectionMode.None; this.messagesList.Size = new System.Drawing.Size(362, 96); this.messagesList.TabIndex = 3; this.messagesList.Visible = false;
            // 
            // headerLabel
            // 
            this.headerLabel.AutoSize = true; this.headerLabel.Location = new System.Drawing.Point(13, 13); this.headerLabel.Name = "headerLabel"; this.headerLabel.Size = new System.Drawing.Size(210, 13); this.headerLabel.TabIndex = 1; this.headerLabel.Text = "Performing SelraNia client diagnostics ...";
            // 
            // Tests
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F); this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; this.BackColor = System.Drawing.Color.WhiteSmoke; this.ClientSize = new System.Drawing.Size(386, 375); this.Controls.Add(this.panel1); this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle; this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon"))); this.MaximizeBox = false; this.Name = "Tests"; this.Text = "SelraNia Troubleshooter"; ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit(); this.panel1.ResumeLayout(false); this.panel1.PerformLayout(); this.ResumeLayout(false);

		}

		#endregion

        #region Members

        /// <summary>
        /// Process name of the helper looked up in the current session before versions are compared
        /// and processes killed.
        /// </summary>
        private const string IPC_PROCESS_NAME = "SelraNia.Client.Process";
        private const int IPC_PROCESS_KILL_RETRY_COUNT = 10;

        /// <summary>
        /// Created by RegisterEvents; it stays null until then, which OnClosed checks.
        /// </summary>
        SelraNia.Client.Utilities.Diagnostics.IPreqTester tester;

        private DataGridView dataGridView1;
        private Panel panel1;
        private DataGridViewImageColumn Status;
        private DataGridViewTextBoxColumn TestName;
        private Label headerLabel;
        private ListBox messagesList;
        private Button btnOK;
        private Button btnOutlook;
        private Button btnSupport;
        private System.ComponentModel.IContainer components;
        #endregion Members
	    #endregion Methods 
	}
}
