/*
 * Shows a dialog listing watched processes that are still running, and lets the user close them or
 * have them killed. The constructor and KillProcesses both call CheckProcessesDown, which refills
 * m_activeProcesses from m_processNames. Continue runs KillProcesses, and Cancel closes the dialog
 * with DialogResult.No. The abProcess entry is never listed, and when it is the only one running
 * it is killed without asking.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using SelraNia.Client.Utilities.SupportTool.Utils;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;

namespace SelraNia.Client.Utilities.SupportTool.Reseter
{
    using Process = System.Diagnostics.Process;
    public partial class ProcessKiller : Form
    {
        private List<string> m_processNames;
        /// <summary>
        /// Names from m_processNames that had at least one running process at the last check;
        /// rebuilt on every CheckProcessesDown call.
        /// </summary>
        private List<string> m_activeProcesses;
        private const string abProcess = "SelraNia.Client.Process";

        public List<string> ProcessNames
        {
            get { return m_processNames; }
            set { m_processNames = value; }
        }

        public bool IsOnlyIpcActive
        {
            get
            {
                // True only when exactly one watched name is running and that name is abProcess;
                // abProcess together with any other name gives false.
                return (m_activeProcesses.Count == 1 && m_activeProcesses[0] == ProcessKiller.abProcess);
            }
        }

        public ProcessKiller(List<string> processNames)
        {
            m_processNames = processNames;
            m_activeProcesses = new List<string>();

            // If nothing is running, the form closes at once and returns before
            // InitializeComponent, so its controls are never created.
            if (CheckProcessesDown())
            {
                this.Close();
                return;
            }

            InitializeComponent();

            foreach (string i in m_activeProcesses)
            {
                if (!i.Equals(ProcessKiller.abProcess))
                {
                    lbProccesesToKill.Items.Add(i);
                }
            }
        }

        private Boolean CheckProcessesDown()
        {
            m_activeProcesses.Clear();
            foreach (string procName in m_processNames)
            {
                // A name is counted once however many processes share it, since GetProcessesByName
                // returns all matches.
                if (Process.GetProcessesByName(procName).Length > 0)
                {
                    m_activeProcesses.Add(procName);
                }
            }

            if (m_activeProcesses.Count > 0)
                return false;

            return true;
        }

        public void KillProcesses()
        {
            if (!CheckProcessesDown())
            {
                DialogResult result = DialogResult.Yes;
                // When abProcess is the only one running it is killed without a prompt; otherwise
                // only Yes kills, while No or Cancel return and leave the dialog open for another
                // try.
                if (!IsOnlyIpcActive)
                {
                    result = MessageBox.Show("There are still running processes that should be closed." + Environment.NewLine +
                                "Would you like the application to close them automatically (not recommended)?",
                                "There are still running processes...", MessageBoxButtons.YesNoCancel);
                }
                if (result == DialogResult.Yes)
                {
                    // Kills by every configured name, not only the ones found above, waiting up to
                    // one second per process; processes that have exited or cannot be opened are
                    // passed over.
                    foreach (string procName in m_processNames)
                    {
                        foreach (Process proc in Process.GetProcessesByName(procName))
                        {
                            try
                            {
                                proc.Kill();
                                proc.WaitForExit(1000);
                            }
                            catch (InvalidOperationException)
                            {
                                // The process already exited.
                            }
                            catch (System.ComponentModel.Win32Exception)
                            {
                                // The process could not be accessed or is already exiting.
                            }
                        }
                    }
                    this.DialogResult = DialogResult.Yes;
                    this.Close();
                }
            }
            else
            {
                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
        }
 
        private void btnContinue_Click(object sender, EventArgs e)
        {
            KillProcesses();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }
    }
}
