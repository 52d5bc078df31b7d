/*
 * Main window of a support tool for the SelraNia add-ins. The Welcome tab shows the add-in state
 * read from m_activator.AddinEnabled (1, 0 or -1) and offers links that run a tool while
 * tool_OnMessage drives the progress bar. The Advanced Mode button adds one tab page per tool to
 * m_tools and removes them again. The report button runs four tools and collects their messages
 * into one text. It wraps that text in HTML, writes it to a file the user picks and opens it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using SelraNia.Client.Utilities.SupportTool.Tools;

namespace SelraNia.Client.Utilities.SupportTool
{
    public class frmMain : Form
    {
        /// <summary>
        /// Shared by the load check, the Welcome labels, the toggle link and the report. It is a
        /// separate instance from the one AddAdvancedTools puts in m_tools.
        /// </summary>
        private ActivatorTool m_activator = new ABAddinHealthManager();
        /// <summary>
        /// {0} is the section title and {1} a newline on both sides, so each header stands on its
        /// own line. For example, "Prerequisites" becomes a newline, then "===============
        /// Prerequisites ===============", then a newline.
        /// </summary>
        private readonly string HeaderFormat = "{1}=============== {0} ==============={1}";
        /// <summary>
        /// Null until the first AddAdvancedTools call. RemoveAdvancedTools reads it only after an
        /// unchecking click, which with CheckOnClick follows a checking one.
        /// </summary>
        private List<BaseTool> m_tools;

        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl;
        private TabPage tabWelcome;
        private TableLayoutPanel tableMain;
        private Label label1;
        private ImageList iconList;
        private ToolStrip toolStrip;
        private ToolStripButton btnShowAdvanced;
        private ProgressBar pbMain;
        private Label lblToggleAddin;
        private LinkLabel linkToggleAddin;
        private Label lblOLStatus;
        private PictureBox pictureBox1;
        private Label lblHeader1;
        private PictureBox pictureBox3;
        private Label label2;
        private PictureBox pictureBox4;
        private PictureBox pictureBox2;
        private PictureBox pictureBox5;
        private Label label3;
        private PictureBox pictureBox6;
        private Label label4;
        private LinkLabel linkSendState;
        private Label label5;
        private LinkLabel linkReset;
        private Label label6;
        private Label label7;
        private Label label8;
        private ToolStripButton btnGenerateReport;
        private SaveFileDialog sfdSaveReport;
        private PictureBox pictureBox7;

        private enum Tools
        {
            AddinHealthManager,
            SystemInformation,
            LogViewer,
            Server,
            Reseter,
            SendToSupport,
            PreReqs,
            SUS,
            InstalledAddins
        }

        public frmMain(string[] args)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a new list of seven tools. Each page is built from the element just appended, at
        /// index Count - 1. The activator and the reseter get their own page types; the rest share
        /// ToolTabPage.
        /// </summary>
        private void AddAdvancedTools()
        {
            m_tools = new List<BaseTool>();

            // Activator tool
            m_tools.Add(new ABAddinHealthManager());
            tabControl.TabPages.Add(new TabPages.ActivatorTabPage(m_tools[m_tools.Count - 1]));

            // System Information
            m_tools.Add(new SystemInformationTool());
            tabControl.TabPages.Add(new ToolTabPage(m_tools[m_tools.Count - 1]));

            // Server
            m_tools.Add(new ServerTool());
            tabControl.TabPages.Add(new ToolTabPage(m_tools[m_tools.Count - 1]));

            // Reseter
            m_tools.Add(new ReseterTool());
            tabControl.TabPages.Add(new TabPages.ReseterTabPage(m_tools[m_tools.Count - 1]));

            // Send To Support Tool
            m_tools.Add(new SendToSupportTool());
            tabControl.TabPages.Add(new ToolTabPage(m_tools[m_tools.Count - 1]));

            // Prerequisites
            m_tools.Add(new PreReqsTool());
            tabControl.TabPages.Add(new ToolTabPage(m_tools[m_tools.Count - 1]));

            // Installed Addins
            m_tools.Add(new InstalledAddins());
            tabControl.TabPages.Add(new ToolTabPage(m_tools[m_tools.Count - 1]));
        }

        /// <summary>
        /// Removes pages by key, so each page's Name must equal its tool's Settings.TabName for the
        /// removal to find it. The Welcome tab is not in m_tools and stays.
        /// </summary>
        private void RemoveAdvancedTools()
        {
            foreach (BaseTool tool in m_tools)
            {
                tabControl.TabPages.RemoveByKey(tool.Settings.TabName);
            }
            m_tools.Clear();
        }

        /// <summary>
        /// Both labels are first reset to their placeholder templates, so Replace finds the
        /// placeholders again on every call, not just the first.
        /// </summary>
        private void InitWelcomeActivatorLabels()
        {
            lblOLStatus.Text = "SelraNia Add-ins are [AddinStatus].";
            lblToggleAddin.Text = "to [Action] the add-in.";

            switch (m_activator.AddinEnabled)
            {
                case 1:
                    lblOLStatus.ForeColor = Color.Black;
                    lblOLStatus.Text = lblOLStatus.Text.Replace("[AddinStatus]", "enabled");
                    lblToggleAddin.Text = lblToggleAddin.Text.Replace("[Action]", "disable");
                    break;
                case 0:
                    lblOLStatus.ForeColor = Color.Red;
                    lblOLStatus.Text = lblOLStatus.Text.Replace("[AddinStatus]", "disabled");
                    lblToggleAddin.Text = lblToggleAddin.Text.Replace("[Action]", "enable");
                    break;
                case -1:
                    lblOLStatus.ForeColor = Color.Black;
                    lblOLStatus.Text = lblOLStatus.Text.Replace("[AddinStatus]", "unknown");
                    linkToggleAddin.Visible = lblToggleAddin.Visible = false;
                    break;
            }

            // AutoSize widths change with the new text, so the link is moved to just after the
            // status label and the trailing label to just after the link, each overlapping by one
            // pixel. For example, status at X=13 with width 229 puts the link at 13+229-1 = 241.
            linkToggleAddin.Location = new Point(lblOLStatus.Location.X + lblOLStatus.Width - 1, linkToggleAddin.Location.Y);
            lblToggleAddin.Location = new Point(linkToggleAddin.Location.X + linkToggleAddin.Width - 1, lblToggleAddin.Location.Y);
        }

        /// <summary>
        /// Each tool's handler appends to the captured local report. The sections come out in order
        /// as long as each ExecuteTool raises its messages before it returns.
        /// </summary>
        private void AnalayzeComputer()
        {
            string report = "Computer Report" + Environment.NewLine + "================================" + Environment.NewLine;

            // System Information
            report += string.Format(HeaderFormat, "System Information", Environment.NewLine);
            
            SystemInformationTool sit = new SystemInformationTool();
            sit.OnMessage += new BaseTool.ToolMessage(delegate(string message) { report += message + Environment.NewLine; });
            sit.ExecuteTool();

            report += string.Format(HeaderFormat, "Addins Information", Environment.NewLine);
            // Addins Health
            switch (m_activator.AddinEnabled)
            {
                case 1:
                    report += "Addins enabled.";
                    break;
                case 0:
                    report += "Addins disabled.";
                    break;
                case -1:
                    report += "Addins status unknown.";
                    break;
            }
            report += Environment.NewLine;

            // Installed Addins
            report += string.Format(HeaderFormat, "Installed Addins", Environment.NewLine);

            InstalledAddins ia = new InstalledAddins();
            ia.OnMessage += new BaseTool.ToolMessage(delegate(string message) { report += message + Environment.NewLine; });
            ia.ExecuteTool();

            // Prerequisites
            report += string.Format(HeaderFormat, "Prerequisites", Environment.NewLine);

            PreReqsTool prt = new PreReqsTool();
            prt.OnMessage += new BaseTool.ToolMessage(delegate(string message) { report += message + Environment.NewLine; });
            prt.ExecuteTool();
            
            // Server
            report += string.Format(HeaderFormat, "Server Information", Environment.NewLine);

            ServerTool srt = new ServerTool();
            srt.OnMessage += new BaseTool.ToolMessage(delegate(string message) { report += message + Environment.NewLine; });
            srt.ExecuteTool();

            // Show the report file to the user.
            string fileName = Path.ChangeExtension(Path.GetTempFileName(), ".html");

            // The report is written only when the user confirms. On Cancel the collected text is
            // dropped and the temporary name is never used.
            if (sfdSaveReport.ShowDialog() == DialogResult.OK)
            {
                fileName = sfdSaveReport.FileName;

                // PRE keeps the newlines and the spacing of the plain-text report when the file is
                // viewed as HTML.
                report = "<HTML><HEAD><TITLE>Computer Report</TITLE></HEAD><BODY><PRE>" + report + "</PRE></BODY></HTML>";

                File.WriteAllText(fileName, report);

                // The path is wrapped in quotes so a file name with spaces reaches the browser as
                // one argument.
                System.Diagnostics.Process.Start("iexplore", "\"" + fileName + "\"");
            }
        }

        #region Events

        /// <summary>
        /// The node's Tag string is used as the key into TabPages, so it must match a page's Name.
        /// </summary>
        private void treeMenu_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Set the currently selected tab by tree node.
            tabControl.SelectedTab = tabControl.TabPages[e.Node.Tag.ToString()];
        }

        /// <summary>
        /// With CheckOnClick set, Checked is already toggled when Click fires, so it reflects the
        /// new mode.
        /// </summary>
        private void btnShowAdvanced_Click(object sender, EventArgs e)
        {
            if (btnShowAdvanced.Checked)
                AddAdvancedTools();
            else
                RemoveAdvancedTools();
        }

        /// <summary>
        /// Runs each time the Welcome tab is entered, so status changes made from other tabs show
        /// on return.
        /// </summary>
        private void tabWelcome_Enter(object sender, EventArgs e)
        {
            InitWelcomeActivatorLabels();
        }

        /// <summary>
        /// The handler is attached only for this run and removed afterwards. Without the removal,
        /// later runs on the shared m_activator would step the bar once more per message. Removal
        /// with a new delegate works because delegates compare equal by target and method.
        /// </summary>
        private void linkToggleAddin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            pbMain.Value = pbMain.Minimum;
            
            m_activator.OnMessage += new BaseTool.ToolMessage(tool_OnMessage);
            m_activator.ExecuteTool();
            m_activator.OnMessage -= new BaseTool.ToolMessage(tool_OnMessage);

            pbMain.Value = pbMain.Maximum;

            InitWelcomeActivatorLabels();
        }

        /// <summary>
        /// Each normal message advances the bar by Step, which is 5. With the default 0–100 range,
        /// twenty messages fill it and PerformStep stops at Maximum. A message starting with
        /// "Error" shows a box and empties the bar instead.
        /// </summary>
        void tool_OnMessage(string message)
        {
            if (message.StartsWith("Error"))
            {
                MessageBox.Show(message, "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Error);
                pbMain.Value = pbMain.Minimum;
                return;
            }
            pbMain.PerformStep();
        }

        /// <summary>
        /// A fresh tool is used on each click, and the bar is set to full after ExecuteTool returns
        /// whatever the messages did.
        /// </summary>
        private void linkSendState_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            pbMain.Value = pbMain.Minimum;

            SendToSupportTool sendToSupport = new SendToSupportTool();
            sendToSupport.OnMessage += new BaseTool.ToolMessage(tool_OnMessage);
            sendToSupport.ExecuteTool();
            sendToSupport.OnMessage -= new BaseTool.ToolMessage(tool_OnMessage);

            pbMain.Value = pbMain.Maximum;
        }

        /// <summary>
        /// The labels are refreshed afterwards so the Welcome tab shows the add-in state as read
        /// after the reset.
        /// </summary>
        private void linkReset_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            pbMain.Value = pbMain.Minimum;

            ReseterTool resetTool = new ReseterTool();
            resetTool.OnMessage += new BaseTool.ToolMessage(tool_OnMessage);
            resetTool.ExecuteTool();
            resetTool.OnMessage -= new BaseTool.ToolMessage(tool_OnMessage);

            pbMain.Value = pbMain.Maximum;

            InitWelcomeActivatorLabels();
        }

        /// <summary>
        /// Only state 0 prompts; 1 and -1 do nothing at load, and No and Cancel both skip. The
        /// handler is called directly; the "as" cast yields null, and the handler never reads its
        /// event args.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // Check the add-in health
            if (m_activator.AddinEnabled == 0)
            {
                if (MessageBox.Show("SelraNia Addins are disabled. " + Environment.NewLine + "Would you like to enable it now?", "Warning!", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    linkToggleAddin_LinkClicked(null, EventArgs.Empty as LinkLabelLinkClickedEventArgs);
                }
            }
        }

        private void btnGenerateReport_Click(object sender, EventArgs e)
        {
            AnalayzeComputer();
        }

        #endregion

        /// <summary>
        /// Disposes the designer container, which owns iconList, before the base form releases the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while all properties are set and resumed at the end, so the form
        /// lays out once. tableMain gives the logo a fixed 100-pixel row and the tab control the
        /// row below. tabWelcome uses iconList image 0, and pbMain's Step of 5 sets the size of
        /// each progress increment.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.tabControl = new TabControl();
            this.tabWelcome = new TabPage();
            this.label8 = new Label();
            this.label7 = new Label();
            this.label6 = new Label();
            this.label5 = new Label();
            this.linkReset = new LinkLabel();
            this.label4 = new Label();
            this.linkSendState = new LinkLabel();
            this.pictureBox5 = new PictureBox();
            this.label3 = new Label();
            this.pictureBox6 = new PictureBox();
            this.pictureBox3 = new PictureBox();
            this.label2 = new Label();
            this.pictureBox4 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.lblHeader1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.pbMain = new ProgressBar();
            this.lblToggleAddin = new Label();
            this.linkToggleAddin = new LinkLabel();
            this.lblOLStatus = new Label();
            this.label1 = new Label();
            this.iconList = new ImageList(this.components);
            this.tableMain = new TableLayoutPanel();
            this.pictureBox7 = new PictureBox();
            this.toolStrip = new ToolStrip();
            this.btnShowAdvanced = new ToolStripButton();
            this.btnGenerateReport = new ToolStripButton();
            this.sfdSaveReport = new SaveFileDialog();
            this.tabControl.SuspendLayout();
            this.tabWelcome.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tableMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabWelcome);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.ImageList = this.iconList;
            this.tabControl.Location = new Point(3, 103);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(616, 429);
            this.tabControl.TabIndex = 0;
            // 
            // tabWelcome
            // 
            this.tabWelcome.BackColor = Color.White;
            this.tabWelcome.Controls.Add(this.label8);
            this.tabWelcome.Controls.Add(this.label7);
            this.tabWelcome.Controls.Add(this.label6);
            this.tabWelcome.Controls.Add(this.label5);
            this.tabWelcome.Controls.Add(this.linkReset);
            this.tabWelcome.Controls.Add(this.label4);
            this.tabWelcome.Controls.Add(this.linkSendState);
            this.tabWelcome.Controls.Add(this.pictureBox5);
            this.tabWelcome.Controls.Add(this.label3);
            this.tabWelcome.Controls.Add(this.pictureBox6);
            this.tabWelcome.Controls.Add(this.pictureBox3);
            this.tabWelcome.Controls.Add(this.label2);
            this.tabWelcome.Controls.Add(this.pictureBox4);
            this.tabWelcome.Controls.Add(this.pictureBox2);
            this.tabWelcome.Controls.Add(this.lblHeader1);
            this.tabWelcome.Controls.Add(this.pictureBox1);
            this.tabWelcome.Controls.Add(this.pbMain);
            this.tabWelcome.Controls.Add(this.lblToggleAddin);
            this.tabWelcome.Controls.Add(this.linkToggleAddin);
            this.tabWelcome.Controls.Add(this.lblOLStatus);
            this.tabWelcome.Controls.Add(this.label1);
            this.tabWelcome.ImageIndex = 0;
            this.tabWelcome.Location = new Point(4, 23);
            this.tabWelcome.Name = "tabWelcome";
            this.tabWelcome.Padding = new Padding(3);
            this.tabWelcome.Size = new Size(608, 402);
            this.tabWelcome.TabIndex = 0;
            this.tabWelcome.Text = "Welcome";
            this.tabWelcome.Enter += new EventHandler(this.tabWelcome_Enter);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = Color.Transparent;
            this.label8.ForeColor = Color.DimGray;
            this.label8.Location = new Point(13, 310);
            this.label8.Name = "label8";
            this.label8.Size = new Size(520, 13);
            this.label8.TabIndex = 21;
            this.label8.Text = "Reseting SelraNia will delete locally stored metadata in case this data was accidently deleted or corrupted.";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = Color.Transparent;
            this.label7.ForeColor = Color.DimGray;
            this.label7.Location = new Point(13, 203);
            this.label7.Name = "label7";
            this.label7.Size = new Size(357, 26);
            this.label7.TabIndex = 20;
            this.label7.Text = "Send SelraNia system information to the SelraNia support team.\r\n\t\tOur support team will contact you to assist you with any problem you have.";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.Transparent;
            this.label6.ForeColor = Color.DimGray;
            this.label6.Location = new Point(13, 106);
            this.label6.Name = "label6";
            this.label6.Size = new Size(582, 26);
            this.label6.TabIndex = 19;
            this.label6.Text = "SelraNia runs as an add-in to Microsoft Outlook\\Word 2003 and Outlook\\Word 2007. Disabling SelraNia will prevent\r\nSelraNia from loading when Outlook is launched.";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.Location = new Point(77, 330);
            this.label5.Name = "label5";
            this.label5.Size = new Size(102, 13);
            this.label5.TabIndex = 18;
            this.label5.Text = "to reset SelraNia.";
            // 
            // linkReset
            // 
            this.linkReset.AutoSize = true;
            this.linkReset.BackColor = Color.Transparent;
            this.linkReset.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(177)));
            this.linkReset.Location = new Point(13, 330);
            this.linkReset.Name = "linkReset";
            this.linkReset.Size = new Size(64, 13);
            this.linkReset.TabIndex = 17;
            this.linkReset.TabStop = true;
            this.linkReset.Text = "Click here";
            this.linkReset.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkReset_LinkClicked);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.Location = new Point(77, 240);
            this.label4.Name = "label4";
            this.label4.Size = new Size(232, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "to send SelraNia application state to support.";
            // 
            // linkSendState
            // 
            this.linkSendState.AutoSize = true;
            this.linkSendState.BackColor = Color.Transparent;
            this.linkSendState.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(177)));
            this.linkSendState.Location = new Point(13, 240);
            this.linkSendState.Name = "linkSendState";
            this.linkSendState.Size = new Size(64, 13);
            this.linkSendState.TabIndex = 15;
            this.linkSendState.TabStop = true;
            this.linkSendState.Text = "Click here";
            this.linkSendState.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSendState_LinkClicked);
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = Properties.Resources.line;
            this.pictureBox5.Location = new Point(183, 291);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new Size(420, 1);
            this.pictureBox5.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox5.TabIndex = 14;
            this.pictureBox5.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
            this.label3.ForeColor = Color.Blue;
            this.label3.Location = new Point(46, 282);
            this.label3.Name = "label3";
            this.label3.Size = new Size(133, 18);
            this.label3.TabIndex = 13;
            this.label3.Text = "Reset SelraNia";
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackColor = Color.Transparent;
            this.pictureBox6.Image = Properties.Resources.reseter;
            this.pictureBox6.Location = new Point(13, 275);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new Size(32, 32);
            this.pictureBox6.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox6.TabIndex = 12;
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = Properties.Resources.line;
            this.pictureBox3.Location = new Point(316, 184);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(285, 1);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 11;
            this.pictureBox3.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
            this.label2.ForeColor = Color.Blue;
            this.label2.Location = new Point(47, 175);
            this.label2.Name = "label2";
            this.label2.Size = new Size(274, 18);
            this.label2.TabIndex = 10;
            this.label2.Text = "Send SelraNia Log Files to Support";
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = Color.Transparent;
            this.pictureBox4.Image = Properties.Resources.SendToSupport;
            this.pictureBox4.Location = new Point(13, 168);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new Size(32, 32);
            this.pictureBox4.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox4.TabIndex = 9;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = Properties.Resources.line;
            this.pictureBox2.Location = new Point(257, 87);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(345, 1);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 8;
            this.pictureBox2.TabStop = false;
            // 
            // lblHeader1
            // 
            this.lblHeader1.AutoSize = true;
            this.lblHeader1.BackColor = Color.Transparent;
            this.lblHeader1.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
            this.lblHeader1.ForeColor = Color.Blue;
            this.lblHeader1.Location = new Point(48, 78);
            this.lblHeader1.Name = "lblHeader1";
            this.lblHeader1.Size = new Size(199, 18);
            this.lblHeader1.TabIndex = 7;
            this.lblHeader1.Text = "Enable\\Disable SelraNia";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Image = Properties.Resources.Activator;
            this.pictureBox1.Location = new Point(13, 71);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(32, 32);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // pbMain
            // 
            this.pbMain.Dock = DockStyle.Bottom;
            this.pbMain.Location = new Point(3, 376);
            this.pbMain.Name = "pbMain";
            this.pbMain.Size = new Size(602, 23);
            this.pbMain.Step = 5;
            this.pbMain.TabIndex = 5;
            // 
            // lblToggleAddin
            // 
            this.lblToggleAddin.AutoSize = true;
            this.lblToggleAddin.BackColor = Color.Transparent;
            this.lblToggleAddin.Location = new Point(322, 139);
            this.lblToggleAddin.Name = "lblToggleAddin";
            this.lblToggleAddin.Size = new Size(108, 13);
            this.lblToggleAddin.TabIndex = 4;
            this.lblToggleAddin.Text = "to [Action] the add-in.";
            // 
            // linkToggleAddin
            // 
            this.linkToggleAddin.AutoSize = true;
            this.linkToggleAddin.BackColor = Color.Transparent;
            this.linkToggleAddin.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(177)));
            this.linkToggleAddin.Location = new Point(261, 139);
            this.linkToggleAddin.Name = "linkToggleAddin";
            this.linkToggleAddin.Size = new Size(64, 13);
            this.linkToggleAddin.TabIndex = 3;
            this.linkToggleAddin.TabStop = true;
            this.linkToggleAddin.Text = "Click here";
            this.linkToggleAddin.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkToggleAddin_LinkClicked);
            // 
            // lblOLStatus
            // 
            this.lblOLStatus.AutoSize = true;
            this.lblOLStatus.BackColor = Color.Transparent;
            this.lblOLStatus.Location = new Point(13, 139);
            this.lblOLStatus.Name = "lblOLStatus";
            this.lblOLStatus.Size = new Size(229, 13);
            this.lblOLStatus.TabIndex = 2;
            this.lblOLStatus.Text = "SelraNia Add-ins are currently [AddinStatus].";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
            this.label1.Location = new Point(6, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(352, 36);
            this.label1.TabIndex = 1;
            this.label1.Text = "Welcome to SelraNia Support Tool...\r\n\tYou can switch to Advanced Mode for more actions.";
            // 
            // iconList
            // 
            this.iconList.ImageStream = ((ImageListStreamer)(resources.GetObject("iconList.ImageStream")));
            this.iconList.TransparentColor = Color.Transparent;
            this.iconList.Images.SetKeyName(0, "gear_run.ico");
            this.iconList.Images.SetKeyName(1, "Activator.png");
            this.iconList.Images.SetKeyName(2, "System Information.png");
            this.iconList.Images.SetKeyName(3, "logs.png");
            this.iconList.Images.SetKeyName(4, "server.png");
            this.iconList.Images.SetKeyName(5, "reseter.png");
            this.iconList.Images.SetKeyName(6, "SendToSupport.png");
            this.iconList.Images.SetKeyName(7, "PreReqs.png");
            this.iconList.Images.SetKeyName(8, "SUS.ico");
            this.iconList.Images.SetKeyName(9, "registryActivator.png");
            this.iconList.Images.SetKeyName(10, "addins.png");
            // 
            // tableMain
            // 
            this.tableMain.BackColor = Color.Transparent;
            this.tableMain.ColumnCount = 1;
            this.tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableMain.Controls.Add(this.tabControl, 0, 1);
            this.tableMain.Controls.Add(this.pictureBox7, 0, 0);
            this.tableMain.Dock = DockStyle.Bottom;
            this.tableMain.Location = new Point(0, 23);
            this.tableMain.Name = "tableMain";
            this.tableMain.RowCount = 2;
            this.tableMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 100F));
            this.tableMain.RowStyles.Add(new RowStyle());
            this.tableMain.Size = new Size(622, 535);
            this.tableMain.TabIndex = 1;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Dock = DockStyle.Fill;
            this.pictureBox7.Image = Properties.Resources.Logo;
            this.pictureBox7.Location = new Point(3, 3);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new Size(616, 94);
            this.pictureBox7.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox7.TabIndex = 1;
            this.pictureBox7.TabStop = false;
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.btnShowAdvanced,
            this.btnGenerateReport});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(622, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // btnShowAdvanced
            // 
            this.btnShowAdvanced.CheckOnClick = true;
            this.btnShowAdvanced.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnShowAdvanced.Image = ((Image)(resources.GetObject("btnShowAdvanced.Image")));
            this.btnShowAdvanced.ImageTransparentColor = Color.Magenta;
            this.btnShowAdvanced.Name = "btnShowAdvanced";
            this.btnShowAdvanced.Size = new Size(98, 22);
            this.btnShowAdvanced.Text = "Advanced Mode";
            this.btnShowAdvanced.Click += new EventHandler(this.btnShowAdvanced_Click);
            // 
            // btnGenerateReport
            // 
            this.btnGenerateReport.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnGenerateReport.Image = ((Image)(resources.GetObject("btnGenerateReport.Image")));
            this.btnGenerateReport.ImageTransparentColor = Color.Magenta;
            this.btnGenerateReport.Name = "btnGenerateReport";
            this.btnGenerateReport.Size = new Size(118, 22);
            this.btnGenerateReport.Text = "Generate Full Report";
            this.btnGenerateReport.Click += new EventHandler(this.btnGenerateReport_Click);
            // 
            // sfdSaveReport
            // 
            this.sfdSaveReport.DefaultExt = "html";
            this.sfdSaveReport.FileName = "Full Computer Report";
            this.sfdSaveReport.Filter = "HTML Files|*.html|All Files|*.*";
            this.sfdSaveReport.Title = "Choose a path for the report...";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(108, 146, 255);
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new Size(622, 558);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.tableMain);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SelraNia Support Tool";
            this.Load += new EventHandler(this.frmMain_Load);
            this.tabControl.ResumeLayout(false);
            this.tabWelcome.ResumeLayout(false);
            this.tabWelcome.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
