/*
 * Keeps a list of recipient display strings for auto-complete and keeps it saved to a text file in
 * the app data folder. The list is loaded from that file on first use, either through the
 * AutoCompleteList getter or through a one-time Application.Idle handler hooked by InitList.
 * Adding or removing an entry changes the in-memory list, raises an update flag and signals an
 * event. A background thread started in the constructor waits on that event and rewrites the whole
 * file. Lines equal to an entry of the exclusion list are never loaded or added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.Resolve;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Validation;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.Logic.ServiceAgents
{
    public class AutoCompleteAgent
    {
        private const string AUTO_COMPLETE_FILE_NAME = "AutoCompleteList.txt";
        /// <summary>
        /// Created on the first read of Instance and then reused.
        /// </summary>
        private static AutoCompleteAgent m_Instance;
        /// <summary>
        /// Stays null until the file is first read, so every access goes through AutoCompleteList
        /// to trigger the load.
        /// </summary>
        private System.Collections.Generic.List<string> m_UsersList;
        private System.Collections.Generic.List<string> m_UsersExclusionList;
        private string m_UsersFilePath;
        private Thread m_dataThread;
        /// <summary>
        /// Set to 1 by the add and remove paths when the list changes, and set back to 0 by the
        /// export thread just before it writes.
        /// </summary>
        private int m_updateFlag = 0;
        /// <summary>
        /// Starts unsignalled, so the export thread blocks until the first change.
        /// </summary>
        readonly AutoResetEvent AutoCompleteExportEvent = new AutoResetEvent(false);

        public static AutoCompleteAgent Instance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = new AutoCompleteAgent();

                return m_Instance;
            }
        }

        public System.Collections.Generic.List<string> AutoCompleteList
        {
            get
            {
                // Loads the file lazily, so callers always get a list, even if it is empty.
                if (m_UsersList == null)
                    BuildResolvedUserList();

                return m_UsersList;
            }
        }

        private AutoCompleteAgent()
        {
            m_UsersList = null;
            m_UsersFilePath = Path.Combine(AddinHelper.GetSelraNiaAppDataFolder(), AUTO_COMPLETE_FILE_NAME);
            BuildExclusionUserList();
            // The export thread runs for the life of the process; as a background thread it does
            // not keep the process alive.
            m_dataThread = new Thread(RunAutoCompleteExportThread);
            m_dataThread.Name = "AutoCompleteExportThread";
            m_dataThread.IsBackground = true;
            m_dataThread.Priority = ThreadPriority.BelowNormal;
            m_dataThread.Start();
        }

        /// <summary>
        /// This method is the only entry point, from outside this class, to the internal inircialization mechanism.
        /// If we want the agent to start uploading its autocomplete archive, this Init() is the method to call.
        /// </summary>
        public void InitList()
        {
            // Defers the file load until the UI message loop first goes idle; the handler unhooks
            // itself after one run.
            Application.Idle += new EventHandler(AutoComplete_InitList);
        }

        public void AddNewUserEntry(IResolvable userEntry)
        {
            try
            {
                if (userEntry != null && ClientProxy.Instance.ABSettings.UI.AutoCompleteEnabled)
                {
                    // A group entry gets a "(Group)" suffix; for anything else the suffix is
                    // empty, which leaves a trailing space in the formatted string.
                    string group = (userEntry.IsDistributionList) ? "(Group)" : "";
                    // When the name equals the address, the address is left out: name N with
                    // address A gives "N <A> ", while a group whose name equals its address gives
                    // "N (Group)".
                    string newEntry = userEntry.Name.Equals(userEntry.SMTPAddress) ?
                         String.Format("{0} {1}", userEntry.Name, group) :
                         String.Format("{0} <{1}> {2}", userEntry.Name, userEntry.SMTPAddress, group);

                    // Exact string matching keeps duplicates and excluded entries out, so only
                    // real changes reach the export thread.
                    if (!AutoCompleteList.Contains(newEntry) && !m_UsersExclusionList.Contains(newEntry))
                    {
                        AutoCompleteList.Add(newEntry);
                        // The flag is raised before the event is signalled, so the export thread
                        // sees pending work even if it is between cycles.
                        Interlocked.Exchange(ref m_updateFlag, 1);
                        AutoCompleteExportEvent.Set();
                    }
                }
            }
            catch (System.Exception e)
            {
                Log.ClientLog.Error(e.Message, e);
            }
        }

        public void RemoveUserEntry(string userEntry)
        {
            try
            {
                // Only an entry that is present triggers a save.
                if (AutoCompleteList.Contains(userEntry))
                {
                    AutoCompleteList.Remove(userEntry);
                    Interlocked.Exchange(ref m_updateFlag, 1);
                    AutoCompleteExportEvent.Set();
                }
            }
            catch (System.Exception e)
            {
                Log.ClientLog.Error(e.Message, e);
            }
        }

        private void BuildExclusionUserList()
        {
            // The exclusion list holds just the system e-mail string and is built once in the
            // constructor.
            m_UsersExclusionList = new System.Collections.Generic.List<string>();
            m_UsersExclusionList.Add(CommonStrings.SystemEMail);
        }

        private void BuildResolvedUserList()
        {
            try
            {
                // The list is replaced before the file is read, so a missing file or a read error
                // leaves an empty list rather than null.
                m_UsersList = new System.Collections.Generic.List<string>();
                int counter = 0;
                if (File.Exists(m_UsersFilePath))
                {
                    foreach (string line in File.ReadAllLines(m_UsersFilePath))
                    {
                        if (!m_UsersExclusionList.Contains(line))
                        {
                            m_UsersList.Add(line);
                            counter++;
                        }
                    }
                    Log.ClientLog.Info("Auto Complete agent has finished loading " + counter + " records from external file");
                }
            }
            catch (System.Exception ex)
            {

                Log.ClientLog.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Runs forever; each failure is logged and the loop goes on to the next cycle.
        /// </summary>
        private void RunAutoCompleteExportThread()
        {
            while (true)
            {
                try
                {
                    if (m_updateFlag == 0) // if no flag has been flipped, don't try to kick off the next cycle
                        AutoCompleteExportEvent.WaitOne();
                    // The short pause lets a burst of adds and removes collapse into a single
                    // write.
                    Thread.Sleep(200);
                    // The flag is cleared before the write, so any change made during the write
                    // sets it again and the next pass writes without waiting.
                    Interlocked.Exchange(ref m_updateFlag, 0);
                    // Rewrites the whole file as UTF-8, one entry per line, which is the format
                    // BuildResolvedUserList reads back.
                    File.WriteAllLines(m_UsersFilePath, AutoCompleteList.ToArray(), Encoding.UTF8);
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error(ex.Message, ex);
                }
            }
        }
        #region MouseIdle_executed code
        private void AutoComplete_InitList(object sender, EventArgs e)
        {
            // Skips the load if AutoCompleteList already built the list.
            if (m_UsersList == null)
                BuildResolvedUserList();
            Application.Idle -= AutoComplete_InitList;
        }
        #endregion
    }
}
