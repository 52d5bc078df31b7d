/*
 * Hosts a ribbon TinyMCE HTML editor for one best-practice row of a CTemplateDataset and lets the
 * user turn selected text into action links. DataBind must run first: it finds the row, or creates
 * one, and builds a presenter with this editor as its view. When the browser finishes loading,
 * RefreshData copies the row's HTML into the editor. The ribbon button runs the page script
 * "InsertAction"; InsertBestPracticeAction raises the InsertAction event with a shared dialog and
 * sends the returned HTML to the "InsertText" script. UpdateActions writes the edited content back
 * to the row and then raises RemoveDeletedPracticeData.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;


using SelraNia.Common.BestPractice;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Client.Common.View;
using SelraNia.Client.Presenters.Forms;
using SelraNia.Client.UI.MessageBoxExLib;

using SelraNia.Client.View.CommonControls.TinyMCEEditor;
using SelraNia.Common.BestPractice.Regex;
using SelraNia.Client.View.Properties;
using SelraNia.Shared.Resources;



namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Best Practice HTML Edotor.
    /// Includes action menu button for inserting best practice actions into the html text as links.
    /// </summary>
    public class PracticeActionsEditor : RibbonTinyMCEEditor, IBestPracticeEditor
    {
        /// <summary>
        /// Starts as the id passed to DataBind, but is replaced by the new row's id when no row is
        /// found, so the presenter and action URL parsing use the real row.
        /// </summary>
        private long m_practiceID;
        /// <summary>
        /// Null until DataBind runs; its HTML is the baseline for HasChanges and the target of
        /// UpdateActions.
        /// </summary>
        private CTemplateDataset.TemplateBestPracticeRow m_bestPractice;
        private CTemplateDataset m_template;
        private long m_userID;
        /// <summary>
        /// Written only through CanInsert so that it always matches the ribbon button's Enabled
        /// state.
        /// </summary>
        private bool m_canInsert = false;
        /// <summary>
        /// Set after a successful insert, because an inserted link counts as a change even before
        /// it is compared with the row's HTML.
        /// </summary>
        private bool hasChanges = false;
        private BestPracticeEditorFormPresenter m_presenter;
        /// <summary>
        /// Created on the first insert and reused for every later one, so each InsertAction handler
        /// receives the same dialog instance.
        /// </summary>
        private Dialogs.BestPracticeActionEditorDialog m_actionDialog;
        private System.ComponentModel.IContainer components;
        private Janus.Windows.Ribbon.RibbonGroup grpQuickLuncher;
        private Janus.Windows.Ribbon.ButtonCommand btnInsertAction;

        /// <summary>
        /// The delegate for the event that should be raised when a the editor needs to remove deleted
        /// data as clean up when the best practice is updated.
        /// </summary>
        public virtual event EventHandler RemoveDeletedPracticeData;

        /// <summary>
        /// The delegate for the event that should be raised when a new action needs to be inserted
        /// to the date source.
        /// </summary>
        public virtual event InsertActionEventHandler InsertAction;

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether the editor was changed or not.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            get
            {
                // True when the flag is set or the editor content differs from the stored row
                // HTML. Right after RefreshData loads the row, both sides are equal, so this
                // returns false until something changes. Before DataBind only the flag counts.
                if (hasChanges || (m_bestPractice != null && HtmlContent != m_bestPractice.HTML))
                    return true;
                return false;
            }
            set
            {
                // Only the flag is written, so setting false still reports true while the content
                // differs from the row.
                hasChanges = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Plugins
        {
            get
            {
                return "safari,pagebreak,style,layer,table,paste,abdirectionality,fullscreen,abcontextmenu, abadvlink";
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ABPattern
        {
            get { return PracticeRegexHelper.Patterns.JavaScriptActionLinkGeneral; }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ABPatternAnchor
        {
            get { return PracticeRegexHelper.Patterns.JavaScriptActionLinkAnchor; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CTemplateDataset Template
        {
            get { return m_template; }
            set { m_template = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long UserID
        {
            get { return m_userID; }
            set { m_userID = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanInsert
        {
            get { return m_canInsert; }
            set
            {
                m_canInsert = value;
                // Safe after construction, because InitializeComponent creates btnInsertAction in
                // the constructor.
                btnInsertAction.Enabled = value;
            }
        }

        #endregion
        /// <summary>
        /// Initzlize the data members.
        /// </summary>
        public PracticeActionsEditor()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent so that the first load refreshes the bound
            // row's HTML.
            LoadComplete += new System.EventHandler(PracticeActionsEditor_LoadComplete);
        }

        void PracticeActionsEditor_LoadComplete(object sender, EventArgs e)
        {
            try
            {
                // A failure is logged and swallowed, so a bad row does not break loading of the
                // control.
                RefreshData();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to update the editor of best practice with the data ", ex);
            }
        }

        /// <summary>
        /// Bind data to the control
        /// </summary>
        /// <param name="userID">The user id. that should be used when create best practice from template</param>
        /// <param name="practiceID">The best practice id.</param>
        /// <param name="practiceType">Type of the best practice</param>
        /// <param name="template">The central template that contains the into about the best practice</param>
        public void DataBind(long userID, long practiceID, BestPracticeType practiceType, CTemplateDataset template)
        {
            m_userID = userID;
            m_template = template;
            m_practiceID = practiceID;

            m_bestPractice = template.GetBestPracticeByID(practiceID);
            // Create new practice if needed.
            if (m_bestPractice == null)
            {
                // The new practice gets empty strings; its returned id replaces the one the caller
                // passed.
                m_practiceID = template.AddBestPractice(practiceType, string.Empty, string.Empty);
                m_bestPractice = template.GetBestPracticeByID(m_practiceID);
            }

            // Built last, after the row is resolved, so the presenter never receives a null row.
            m_presenter = new BestPracticeEditorFormPresenter(m_userID, m_practiceID, m_bestPractice, m_template, this);
        }

        /// <summary>
        /// Refresh the data bind to the control
        /// </summary>
        private void RefreshData()
        {
            if (m_bestPractice != null)
            {
                // If DataBind has not run yet, the content is left as is, but focus is still set.
                HtmlContent = m_bestPractice.HTML;
            }
            SetFocus();
        }

        /// <summary>
        /// Inserts or edits an action link for the current selection. A forbidden selection only
        /// shows an error. If no handler is attached, nothing happens and no change is flagged.
        /// </summary>
        public void InsertBestPracticeAction(string selectedText, string selectedHTML, string url, bool forbidden)
        {
            selectedText = selectedText ?? string.Empty;
            try
            {
                if(forbidden)
                {
                    LocalizedMessageBox.Show(Properties.Resources.BestPracticeEditorLinkError, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // With a blank selection, such as "  ", the HTML passed on becomes the raw
                // selected text ("  ") instead of the selected markup.
                if (string.IsNullOrEmpty(selectedText.Trim()))
                {
                    selectedHTML = selectedText ?? string.Empty;
                }
                bool isActionLink = false; //flag determine whether a action was select to the url value or not

                if (m_actionDialog == null)
                {
                    m_actionDialog = new Dialogs.BestPracticeActionEditorDialog();
                }

                if (InsertAction != null)
                {
                    string htmlToInsert;
                    BestPracticeActionDetails actionDetails = null;

                    if (!string.IsNullOrEmpty(url))
                    {
                        // An empty URL, or one that does not parse into action details, goes to
                        // the new-action branch below.
                        actionDetails = PracticeRegexHelper.Parser.GetActionDetails(m_practiceID, url,
                                                                       false);
                    }

                    if (actionDetails != null)
                    {
                        // Editing an existing link: its GUID, type and tooltip are passed so the
                        // handler can load that action, and the script is told this is an action
                        // link.
                        htmlToInsert =
                            InsertAction(this, m_actionDialog, selectedHTML,
                                               actionDetails.ActionGUID, actionDetails.ActionType,
                                               actionDetails .Tooltip);
                        isActionLink = true;
                    }
                    else
                    {
                        // New action: an empty GUID and the default action type tell the handler
                        // there is no existing action.
                        htmlToInsert =
                            InsertAction(this, m_actionDialog, selectedHTML,
                                               string.Empty, default(BestPracticeActionType), string.Empty);
                        isActionLink = false;
                    }

                    // A null or empty result is treated as a cancel: no change flag is set and the
                    // document is left untouched.
                    if (string.IsNullOrEmpty(htmlToInsert))
                    {
                        return; 
                    }
                    hasChanges = true;

                    if (webBrowserControl.Document != null)
                    {
                        // The page's InsertText script receives the HTML and whether it replaces
                        // an existing action link.
                        webBrowserControl.Document.InvokeScript("InsertText", new object[] { htmlToInsert, isActionLink });
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to insert best practice action", ex);
            }

        }

        /// <summary>
        /// Requires DataBind to have run, since it writes the current editor content into the bound
        /// row.
        /// </summary>
        internal void UpdateActions()
        {
            m_bestPractice.HTML = GetContent;

            if (RemoveDeletedPracticeData != null)
            {
                // Raised after the HTML is stored, so handlers see the updated row content when
                // they clean up.
                RemoveDeletedPracticeData(this, EventArgs.Empty);
            }
        }

        #region Event handling

        private void btnInsertAction_Click(object sender, Janus.Windows.Ribbon.CommandEventArgs e)
        {
            try
            {
                if (webBrowserControl.Document != null)
                {
                    // Delegates to the page script; any scripting error is logged instead of
                    // surfacing to the ribbon.
                    webBrowserControl.Document.InvokeScript("InsertAction");
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Wrong call for javascript 'InsertAction' function",ex);
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PracticeActionsEditor));
            this.grpQuickLuncher = new Janus.Windows.Ribbon.RibbonGroup();
            this.btnInsertAction = new Janus.Windows.Ribbon.ButtonCommand();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon1)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon1
            // 
            this.ribbon1.ControlBoxMenu.SuperTipSettings.ImageListProvider = this.ribbon1.ControlBoxMenu;
            resources.ApplyResources(this.ribbon1, "ribbon1");
            this.ribbon1.ShowCustomizeButton = false;
            this.ribbon1.ShowQuickCustomizeMenu = false;
            this.ribbon1.SuperTipComponent.AutoPopDelay = 2000;
            this.ribbon1.SuperTipComponent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.ribbon1.TitleBarFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            // 
            // ribbonTab1
            // 
            this.ribbonTab1.Groups.AddRange(new Janus.Windows.Ribbon.RibbonGroup[] {
            this.grpQuickLuncher});
            this.ribbonTab1.Visible = false;
            // 
            // grpQuickLuncher
            // 
            this.grpQuickLuncher.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.btnInsertAction});
            this.grpQuickLuncher.DialogButtonSuperTipSettings.ImageListProvider = this.grpQuickLuncher;
            this.grpQuickLuncher.Key = "grpQuickLuncher";
            resources.ApplyResources(this.grpQuickLuncher, "grpQuickLuncher");
            this.grpQuickLuncher.MergeType = default(Janus.Windows.Ribbon.CommandMergeType);
            this.grpQuickLuncher.Name = "grpQuickLuncher";
            this.grpQuickLuncher.SuperTipSettings.ImageListProvider = this.grpQuickLuncher;
            // 
            // btnInsertAction
            // 
            resources.ApplyResources(this.btnInsertAction, "btnInsertAction");
            this.btnInsertAction.Key = "btnInsertAction";
            this.btnInsertAction.Name = "btnInsertAction";
            this.btnInsertAction.SuperTipSettings.HeaderText = resources.GetString("btnInsertAction.SuperTipSettings.HeaderText");
            this.btnInsertAction.SuperTipSettings.ImageListProvider = this.btnInsertAction;
            this.btnInsertAction.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnInsertAction_Click);
            // 
            // PracticeActionsEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PracticeActionsEditor";
            ((System.ComponentModel.ISupportInitialize)(this.ribbon1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
