/*
 * Builds a tab page for one tool: a settings group generated by reflection from the tool's
 * settings object, a Start button, an Advanced toggle and a read-only message box. InitLayout
 * creates the controls and calls InitSettingsForm, which adds a label and an editor per editable
 * property, each editor named exactly after its property. Start runs RunTool on a
 * BackgroundWorker. RunTool marshals SaveSettings to the UI thread to copy control values back
 * into the settings by matching control names to property names, then subscribes to the tool's
 * OnMessage, runs ExecuteTool and unsubscribes. Messages from any thread go through WriteMessage
 * or WriteMessageWithDate, which Invoke onto the UI thread when needed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.ComponentModel;

namespace SelraNia.Client.Utilities.SupportTool.BaseClasses
{
    internal class ToolTabPage : TabPage
    {
        #region Fields

        // Thread Messages
        private delegate void SetMessageDelegate(string message);
        /// <summary>
        /// Settings types whose tabs get a disabled Advanced button; filled once in the static
        /// constructor and matched by exact runtime type in InitLayout, so a subclass of a listed
        /// type is not matched.
        /// </summary>
        private static List<Type> pagesWithoutAdvance;

        // UI Controls
        private Button btnStart;
        private Label lblDescription;
        private GroupBox groupSettings;
        private Button btnAdvanced;
        private GroupBox groupMessages;
        private RichTextBox tbMessages;
        /// <summary>
        /// Two-column grid inside groupSettings that InitSettingsForm fills; SaveSettings looks up
        /// editors in it by property name, so it must exist before any run starts.
        /// </summary>
        private TableLayoutPanel layourPanel;
        /// <summary>
        /// Outer grid: row 0 holds the settings group and row 1 the bottom panel; btnAdvanced_Click
        /// shows or hides the settings by changing the two row heights.
        /// </summary>
        private TableLayoutPanel tablePanel;
        private Panel bottomPanel;

        private BaseTool m_tool;
        /// <summary>
        /// Replaced by a new worker on every Start click.
        /// </summary>
        private BackgroundWorker workerThread;
        /// <summary>
        /// True while the settings row is open at 150 pixels; starts false, matching the
        /// zero-height row set in InitLayout.
        /// </summary>
        private bool m_advancedIsCollapsed;

        #endregion

        #region Properties

        public BaseTool Tool
        {
            get { return m_tool; }
            set { m_tool = value; }
        }

        #endregion

        #region Constructors

        static ToolTabPage()
        {
            pagesWithoutAdvance = new List<Type>();
            pagesWithoutAdvance.Add(typeof(Tools.ABAddinHealthManagerSettings));
            pagesWithoutAdvance.Add(typeof(Tools.InstalledAddinsSettings));
        }

        /// <summary>
        /// Only stores the tool; the controls are built later in InitLayout, which reads
        /// Tool.Settings, so the tool and its settings must be non-null by then.
        /// </summary>
        public ToolTabPage(BaseTool tool)
            : base()
        {
            m_tool = tool;
        }

        #endregion

        #region Protected Functions

        /// <summary>
        /// WinForms calls this when the page is added to a container, so the whole UI is built at
        /// that point rather than in the constructor.
        /// </summary>
        protected override void InitLayout()
        {
            base.InitLayout();

            groupSettings = new GroupBox();
            lblDescription = new Label();
            btnStart = new Button();
            groupMessages = new GroupBox();
            tbMessages = new RichTextBox();
            btnAdvanced = new Button();
            tablePanel = new TableLayoutPanel();
            bottomPanel = new Panel();

            // 
            // tabPage
            // 
            this.ImageIndex = Tool.Settings.ID;
            this.BackColor = Color.White;
            this.Controls.Add(this.tablePanel);

            // 
            // tablePanel
            //
            tablePanel.Dock = DockStyle.Fill;
            tablePanel.BackColor = this.BackColor;
            tablePanel.ColumnCount = 1;
            tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 604));
            tablePanel.RowCount = 2;
            // Zero height keeps the settings hidden at first; btnAdvanced_Click switches the rows
            // between 0/400 and 150/250.
            tablePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 0));
            tablePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 400));
            tablePanel.Controls.Add(this.groupSettings,0,0);
            tablePanel.Controls.Add(this.bottomPanel, 0, 1);

            // The bottom panel has no layout logic, so these controls rely on the fixed locations
            // and sizes set below.
            bottomPanel.Controls.Add(this.btnAdvanced);
            bottomPanel.Controls.Add(this.groupMessages);
            bottomPanel.Controls.Add(this.btnStart);
            bottomPanel.Controls.Add(this.lblDescription);
            

            // 
            // MainToolTab
            // 
            this.Location = new System.Drawing.Point(4, 22);
            this.Name = m_tool.Settings.TabName;
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(608, 403);
            this.Text = m_tool.Settings.Name;
            
            bottomPanel.Dock = DockStyle.Fill;

            //
            // groupSettings
            //
            groupSettings.Dock = System.Windows.Forms.DockStyle.Top;
            groupSettings.Location = new System.Drawing.Point(0, 0);
            groupSettings.Name = "groupSettings";
            // Overrides the Top dock set above, so the group fills the whole of row 0.
            groupSettings.Dock = DockStyle.Fill;
            groupSettings.TabIndex = 0;
            groupSettings.TabStop = false;
            groupSettings.Text = "Tool Configuration";

            //
            // btnStart
            //
            this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStart.ForeColor = System.Drawing.Color.Blue;
            this.btnStart.Location = new System.Drawing.Point(501, 5);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(96, 23);
            this.btnStart.TabIndex = 1;
            this.btnStart.Text = "Start Tool";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);

            //
            // lblDescription
            //
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(407, 30);
            this.lblDescription.TabIndex = 30;
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDescription.Text = Tool.Settings.Description;

            //
            // groupMessages
            //
            this.groupMessages.Controls.Add(this.tbMessages);
            this.groupMessages.Name = "groupMessages";
            this.groupMessages.Location = new Point(0, 40);
            this.groupMessages.Size = new System.Drawing.Size(597, 350);
            this.groupMessages.TabIndex = 2;
            this.groupMessages.TabStop = false;
            this.groupMessages.Text = "Messages";

            //
            // tbMessages
            //
            this.tbMessages.BackColor = System.Drawing.Color.White;
            this.tbMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbMessages.Name = "tbMessages";
            this.tbMessages.ReadOnly = true;
            this.tbMessages.TabIndex = 0;
            this.tbMessages.Text = "";
            this.tbMessages.Rtf = "{\\rtf1\\ansi}";
            // RichTextBox detects URLs by default and raises LinkClicked for them, handled by
            // tbMessages_LinkClicked.
            this.tbMessages.LinkClicked += new LinkClickedEventHandler(tbMessages_LinkClicked);

            //
            // btnAdvanced
            //
            this.btnAdvanced.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdvanced.ForeColor = System.Drawing.Color.Blue;
            this.btnAdvanced.Location = new System.Drawing.Point(410, 5);
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.Size = new System.Drawing.Size(90, 23);
            this.btnAdvanced.TabIndex = 3;
            this.btnAdvanced.Text = "Advanced >>";
            this.btnAdvanced.UseVisualStyleBackColor = true;
            this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);

            // Must run after groupSettings is created, because it adds the generated grid into
            // that group.
            InitSettingsForm();

            // The button still exists but stays disabled, so the settings row can never be opened
            // on these pages.
            if (pagesWithoutAdvance.Contains(Tool.Settings.GetType()))
            {
                // disabling the advanced button on pages, which has no advanced option
                btnAdvanced.Enabled = false;
            }
        }

        /// <summary>
        /// Walks every public property of the settings type and, for each one with a same-named
        /// control in layourPanel, writes the control's text or check state back; properties that
        /// InitSettingsForm filtered out have no control and keep their value. Empty text on a
        /// non-boolean field shows a message box and keeps the current value. Int32 text goes
        /// through Convert.ToInt32, e.g. "42" becomes 42, and non-numeric text throws. It reads
        /// controls and may show a dialog, so it must run on the UI thread.
        /// </summary>
        protected virtual void SaveSettings()
        {
            foreach (PropertyInfo prop in Tool.Settings.GetType().GetProperties())
            {
                if (layourPanel.Controls.ContainsKey(prop.Name))
                {
                    // Booleans are exempt because a CheckBox's Text is its caption, which
                    // InitSettingsForm never sets, so every boolean would otherwise be rejected as
                    // empty.
                    if (!prop.PropertyType.FullName.Equals("System.Boolean") && string.IsNullOrEmpty(layourPanel.Controls[prop.Name].Text))
                    {
                        MessageBox.Show(prop.Name + " field is not valid. Default value will be used");
                    }
                    else
                    {
                        switch (prop.PropertyType.FullName)
                        {
                            case "System.String":
                                prop.SetValue(Tool.Settings, layourPanel.Controls[prop.Name].Text, null);
                                break;
                            case "System.Int32":
                                prop.SetValue(Tool.Settings, Convert.ToInt32(layourPanel.Controls[prop.Name].Text), null);
                                break;
                            case "System.Boolean":
                                // The cast requires the control for a boolean property to be the
                                // CheckBox created in InitSettingsForm.
                                prop.SetValue(Tool.Settings, Convert.ToBoolean(((CheckBox)layourPanel.Controls[prop.Name]).Checked), null);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a fresh BackgroundWorker for each run and starts RunTool on a thread-pool
        /// thread; the Start button is disabled from inside RunTool, not here.
        /// </summary>
        protected virtual void StartTool()
        {
            workerThread = new BackgroundWorker();
            workerThread.DoWork += new DoWorkEventHandler(RunTool);
            workerThread.WorkerSupportsCancellation = true;
            workerThread.RunWorkerAsync();
        }

        /// <summary>
        /// Prefixes the message with the local short time, e.g. "[14:05] Tool started" plus a
        /// newline, formatted by the current culture; from a worker thread, Invoke blocks until the
        /// UI thread has appended the text through SetMessage.
        /// </summary>
        public void WriteMessageWithDate(string message)
        {
            if (tbMessages.InvokeRequired)
            {
                tbMessages.Invoke(new SetMessageDelegate(SetMessage), string.Format("[{0}] {1}{2}", DateTime.Now.ToShortTimeString(), message, Environment.NewLine));
            }
            else
            {
                tbMessages.AppendText(string.Format("[{0}] {1}{2}", DateTime.Now.ToShortTimeString(), message, Environment.NewLine));
            }
        }

        /// <summary>
        /// Same marshalling as WriteMessageWithDate but without the time prefix; used for messages
        /// coming from the tool itself.
        /// </summary>
        public void WriteMessage(string message)
        {
            if (tbMessages.InvokeRequired)
            {
                tbMessages.Invoke(new SetMessageDelegate(SetMessage), string.Format("{0}{1}", message, Environment.NewLine));
            }
            else
            {
                tbMessages.AppendText(string.Format("{0}{1}", message, Environment.NewLine));
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// UI-thread target of the Invoke calls; appends the text as given because the callers
        /// already added the newline.
        /// </summary>
        private void SetMessage(string message)
        {
            tbMessages.AppendText(message);
        }

        /// <summary>
        /// Builds one grid row for each public string, int or bool property of the settings, except
        /// Name, ID, TabName, Description, SelraNiaInstallDir and any name containing SUS. Column 0
        /// holds a label named "lbl" plus the property name, and column 1 an editor named exactly
        /// after the property, which is the key SaveSettings uses. Properties of other types, such
        /// as List&lt;string&gt;, get no row.
        /// </summary>
        private void InitSettingsForm()
        {
            layourPanel = new TableLayoutPanel();
            groupSettings.Controls.Add(layourPanel);
            layourPanel.Dock = DockStyle.Fill;
            layourPanel.ColumnCount = 2;
            layourPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layourPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layourPanel.RowCount = 1;
            layourPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layourPanel.Name = "layoutSettings";

            PropertyInfo[] props = Tool.Settings.GetType().GetProperties();

            int rowNum = 0;
            foreach (PropertyInfo prop in props)
            {
                if (prop.PropertyType.FullName == "System.String" || prop.PropertyType.FullName == "System.Int32" || prop.PropertyType.FullName == "System.Boolean")
                {
                    // Contains("SUS") is case-sensitive, so for example SUSLogPath is skipped
                    // while ClientLogPath gets a row.
                    if (prop.Name != "Name" && prop.Name != "ID" && prop.Name != "TabName" && prop.Name != "Description" && prop.Name != "SelraNiaInstallDir" && !prop.Name.Contains("SUS"))
                    {
                        Label lbl = new Label();
                        // Booleans get no colon because their label sits beside a checkbox.
                        lbl.Text = (prop.PropertyType.FullName != "System.Boolean") ? prop.Name + ":" : prop.Name;
                        lbl.Name = "lbl" + prop.Name;
                        layourPanel.Controls.Add(lbl, 0, rowNum);

                        Control ctrl;
                        switch (prop.PropertyType.FullName)
                        {
                            case "System.String":
                                // A null string value makes ToString throw in the next line, so
                                // string settings need a non-null default.
                                ctrl = new TextBox();
                                ((TextBox)ctrl).Text = prop.GetValue(Tool.Settings, null).ToString();
                                ctrl.Dock = DockStyle.Fill;
                                break;
                            case "System.Int32":
                                // The range is widened to the full Int32 span before Value is set,
                                // because NumericUpDown rejects values outside Minimum..Maximum,
                                // which default to 0 and 100.
                                ctrl = new NumericUpDown();
                                ((NumericUpDown)ctrl).Minimum = int.MinValue;
                                ((NumericUpDown)ctrl).Maximum = int.MaxValue;
                                ((NumericUpDown)ctrl).Value = Convert.ToDecimal(prop.GetValue(Tool.Settings, null));
                                break;
                            case "System.Boolean":
                                ctrl = new CheckBox();
                                ((CheckBox)ctrl).Checked = Convert.ToBoolean(prop.GetValue(Tool.Settings, null));
                                break;
                            default:
                                continue;
                        }

                        // This name is the lookup key for SaveSettings, so it must equal the
                        // property name exactly.
                        ctrl.Name = prop.Name;
                        layourPanel.Controls.Add(ctrl, 1, rowNum);

                        // Grows the grid one row at a time; the label is already in place at
                        // rowNum, e.g. the third shown property lands on row 2.
                        layourPanel.RowCount++;
                        layourPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                        rowNum++;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the settings row. Opening gives 150 pixels to the settings and 250 to the bottom
        /// panel and shrinks the message box from 350 to 200 high; closing restores 0/400 and 350.
        /// The two rows add up to 400 in both states.
        /// </summary>
        private void btnAdvanced_Click(object sender, EventArgs e)
        {
            if (!m_advancedIsCollapsed)
            {
                tablePanel.RowStyles[0].SizeType = SizeType.Absolute;
                tablePanel.RowStyles[0].Height = 150;
                tablePanel.RowStyles[1].SizeType = SizeType.Absolute;
                tablePanel.RowStyles[1].Height = 250;
                groupMessages.Size = new Size(597, 200);
                btnAdvanced.Text = "<< Advanced";
                m_advancedIsCollapsed = true;
            }
            else
            {
                tablePanel.RowStyles[0].SizeType = SizeType.Absolute;
                tablePanel.RowStyles[0].Height = 0;
                tablePanel.RowStyles[1].SizeType = SizeType.Absolute;
                tablePanel.RowStyles[1].Height = 400;
                groupMessages.Size = new Size(597, 350);
                btnAdvanced.Text = "Advanced >>";
                m_advancedIsCollapsed = false;
            }
        }

        /// <summary>
        /// Each click starts a new run through StartTool.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            StartTool();
        }

        /// <summary>
        /// Worker-thread body. Settings are saved on the UI thread first so ExecuteTool sees the
        /// edited values; then Start is disabled, the tool runs, Start is re-enabled and the
        /// message handler is removed.
        /// </summary>
        protected void RunTool(object sender, DoWorkEventArgs e)
        {
            // Invoke blocks until SaveSettings has finished on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(SaveSettings));
            }
            else
            {
                SaveSettings();
            }

            // The handler is attached for each run and detached at the end. If ExecuteTool throws,
            // its message is written and the run still finishes normally.
            m_tool.OnMessage += new BaseTool.ToolMessage(m_tool_OnMessage);

            WriteMessageWithDate("-- Tool started  --");

            if (btnStart.InvokeRequired)
            {
                btnStart.Invoke(new MethodInvoker(SetButtonDisabled));
            }
            else
            {
                SetButtonDisabled();
            }
            
            try
            {
                m_tool.ExecuteTool();
            }
            catch (Exception ex)
            {
                WriteMessageWithDate("Error: " + ex.Message);
            }

            if (btnStart.InvokeRequired)
            {
                btnStart.Invoke(new MethodInvoker(SetButtonEnabled));
            }
            else
            {
                SetButtonEnabled();
            }
            
            WriteMessageWithDate("-- Tool finished --");

            // A new delegate instance works for removal because delegates compare by target and
            // method, so this removes the handler added above.
            m_tool.OnMessage -= new BaseTool.ToolMessage(m_tool_OnMessage);
        }

        /// <summary>
        /// Greys out the button so no second run can be started from it while this one is running.
        /// </summary>
        private void SetButtonDisabled()
        {
            btnStart.Enabled = false;
            btnStart.BackColor = Color.Silver;
        }

        private void SetButtonEnabled()
        {
            btnStart.BackColor = Color.White;
            btnStart.Enabled = true;
        }

        /// <summary>
        /// Forwards tool messages without a timestamp; it may be called on the worker thread, which
        /// WriteMessage handles.
        /// </summary>
        protected void m_tool_OnMessage(string message)
        {
            WriteMessage(message);
        }

        #endregion

        /// <summary>
        /// Passes the clicked link text to Process.Start, which opens it with the shell's default
        /// handler.
        /// </summary>
        protected void tbMessages_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(e.LinkText);
        }
    }
}
