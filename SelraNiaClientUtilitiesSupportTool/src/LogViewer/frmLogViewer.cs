using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SelraNia.Client.Utilities.SupportTool.Tools;

namespace SelraNia.Client.Utilities.SupportTool.LogViewer
{
    /// <summary>
    /// Lists the log files of the folders in the log viewer's settings and shows the one selected.
    /// </summary>
    public class frmLogViewer : Form
    {
        private ListBox lbFiles;
        private TextBox tbLog;
        private LogViewerTool m_tool;

        public LogViewerTool Tool
        {
            get { return m_tool; }
            set { m_tool = value; }
        }

        public frmLogViewer()
        {
            lbFiles = new ListBox();
            lbFiles.Dock = DockStyle.Left;
            lbFiles.Width = 250;
            lbFiles.SelectedIndexChanged += new EventHandler(lbFiles_SelectedIndexChanged);

            tbLog = new TextBox();
            tbLog.Dock = DockStyle.Fill;
            tbLog.Multiline = true;
            tbLog.ReadOnly = true;
            tbLog.ScrollBars = ScrollBars.Both;
            tbLog.WordWrap = false;

            this.Controls.Add(tbLog);
            this.Controls.Add(lbFiles);
            this.Size = new Size(800, 500);
            this.Text = "SelraNia Log Viewer";
            this.Load += new EventHandler(frmLogViewer_Load);
        }

        private void frmLogViewer_Load(object sender, EventArgs e)
        {
            LogViewerSettings settings = (LogViewerSettings)m_tool.Settings;
            foreach (string folder in new string[] { settings.ClientLogPath, settings.SUSLogPath, settings.UpdatesLogPath })
            {
                if (Directory.Exists(folder))
                {
                    lbFiles.Items.AddRange(Directory.GetFiles(folder));
                }
            }
        }

        private void lbFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The client may still be writing the log, so it is opened for shared reading.
            using (StreamReader reader = new StreamReader(new FileStream((string)lbFiles.SelectedItem, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                tbLog.Text = reader.ReadToEnd();
            }
        }
    }
}
