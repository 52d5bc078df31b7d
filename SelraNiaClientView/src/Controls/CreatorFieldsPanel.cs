/*
 * Hosts two dockable panels under one Janus UIPanelManager: a timeline of date fields with a
 * checkbox in its caption, and the creator custom fields. DataBind stores the user, document data
 * and template. Edit, View and the other view methods then decide whether the parent UIPanel
 * hosting this control opens or closes. Ticking the checkbox enables the timeline control and is
 * passed on as TimeLineCheckChanged, while the timeline's PanelEnable event sets the checkbox
 * back. DataBind must run before Edit or View, because both read the stored data.
 */
using SelraNia.Client.Common.View;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.View.CustomFieldsControls;
using SelraNia.Client.View.Helpers;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.View.Controls
{
    public class CreatorFieldsPanel : BaseControl, ICDocBindable, IEditable, IActionDocAddUsersView, IOfflineView, IViewable
    {
        /// <summary>
        /// Set only by DataBind; Edit, View and canEditOnView dereference it, so calling them first
        /// throws NullReferenceException.
        /// </summary>
        private CDocDataSet data;
        /// <summary>
        /// Used for the ownership checks through IsItemsOwner and passed to the timeline control
        /// that HideDates creates.
        /// </summary>
        private long userID;
        /// <summary>
        /// May be null; Edit checks it row by row before reading the date JSON.
        /// </summary>
        private CTemplateDataset template;
        private bool m_isOfflineMode;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private TimeLineDateTimeFieldsControl timeLineFields;
        private UserFieldsPanel customFieldsPanel;
        private Janus.Windows.UI.Dock.UIPanelManager uiPanelManager1;
        private Janus.Windows.UI.Dock.UIPanel uiPanelTimeLine;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelTimeLineContainer;
        private Janus.Windows.UI.Dock.UIPanel uiPanelTypeFields;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelTypeFieldsContainer;
        private Janus.Windows.UI.Dock.UIPanelCaptionContainer uiPanelTimeLineCaptionContainer;
        private System.Windows.Forms.CheckBox chkTimeLine;
        private Janus.Windows.UI.Dock.UIPanelCaptionContainer uiPanelTypeFieldsCaptionContainer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// There is no backing field here; the value lives in customFieldsPanel, so the attributes
        /// only steer the designer and its serialization.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Browsable(true)]
        public bool AlwaysShowCreatorFields
        {
            get
            {
                return customFieldsPanel.AlwaysShowCreatorFields;
            }
            set
            {
                customFieldsPanel.AlwaysShowCreatorFields = value;
            }
        }

        /// <summary>
        /// Handlers go to whichever timeLineFields instance is current when add or remove runs.
        /// </summary>
        public event EventHandler<DueDateChangedEventArgs> DueDateChanged
        {
            add
            {
                timeLineFields.DueDateChanged += value;
            }
            remove
            {
                timeLineFields.DueDateChanged -= value;
            }
        }
        /// <summary>
        /// Raised by RaiseTimeLineCheckChangedEvent, with the new checkbox state carried in
        /// DueDateChangedEventArgs.
        /// </summary>
        public event EventHandler<DueDateChangedEventArgs> TimeLineCheckChanged;

        public CreatorFieldsPanel()
        {
            InitializeComponent();
            // This must follow InitializeComponent, since it subscribes to timeLineFields and
            // chkTimeLine, which that method creates.
            RegisterEvents();
        }

        /// <summary>
        /// Only stores the references; the timeline control created in InitializeComponent is never
        /// given this data here.
        /// </summary>
        public void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            this.data = data;
            this.userID = userID;
            this.template = template;
            // Spell check stays off until Edit opens the panel.
            customFieldsPanel.SetAllowSpellCheckCustomFields(false);
        }

        public void UndoDataBind()
        {
        }

        /// <summary>
        /// Setting Checked raises CheckedChanged only when the value differs, so this does not loop
        /// back through chkTimeLine_CheckedChanged.
        /// </summary>
        private void UpdatePanelCheck()
        {
            chkTimeLine.Checked = timeLineFields.Enabled;
        }

        public void HideDates()
        {
            // This removes panel1, and with it the control built in InitializeComponent. The new
            // control gets no PanelEnable handler from this method.
            uiPanelTimeLineContainer.Controls.Clear();
            this.timeLineFields = new TimeLineDateTimeFieldsControl(false);
            // The replacement control is bound with the stored user and data but a null template.
            timeLineFields.DataBind(userID, data, null);
            uiPanelTimeLineContainer.Controls.Add(timeLineFields);
            // The container takes the new control's own height before docking; for example, a
            // 60-pixel control under a 20-pixel caption makes the timeline panel 80 pixels tall.
            uiPanelTimeLineContainer.Height = timeLineFields.Height;
            // The last control is the one just added. It fills the container so it follows the
            // height set below.
            uiPanelTimeLineContainer.Controls[uiPanelTimeLineContainer.Controls.Count - 1].Dock = DockStyle.Fill;
            // The panel height is the caption plus the content, so the timeline panel is no taller
            // than the new control.
            uiPanelTimeLine.Height = uiPanelTimeLineCaptionContainer.Height + uiPanelTimeLineContainer.Height;
        }

        /// <summary>
        /// The constructor already subscribes, so call this only after
        /// DisablePanelAndUnregisterEvents. Each extra call adds another subscription and runs the
        /// handlers twice.
        /// </summary>
        public void EnablePanelAndRegisterToEvents()
        {
            // The timeline fields are re-enabled only when the box is ticked, so an unticked
            // timeline stays disabled, while the checkbox itself always becomes usable again.
            if (chkTimeLine.Checked)
            {
                timeLineFields.EnableDisable(true);
            }
            chkTimeLine.Enabled = true;
            RegisterEvents();
        }

        public void DisablePanelAndUnregisterEvents()
        {
            // Handlers come off before the timeline is disabled, so if EnableDisable raises
            // PanelEnable it no longer reaches UpdatePanelCheck.
            UnregisterEvents();
            timeLineFields.EnableDisable(false);
            chkTimeLine.Enabled = false;
        }

        public void LockCustomFields(long lockingField)
        {
            // The field id is forwarded unchanged to the custom fields panel.
            customFieldsPanel.LockCustomFields(lockingField);
        }

        private void RegisterEvents()
        {
            timeLineFields.PanelEnable += new EventHandler(timeLineFieldsControl1_PanelEnable);
            chkTimeLine.CheckedChanged += new EventHandler(chkTimeLine_CheckedChanged);
        }

        private void UnregisterEvents()
        {
            // A new delegate with the same target and method compares equal, so this removes the
            // one added in RegisterEvents.
            timeLineFields.PanelEnable -= new EventHandler(timeLineFieldsControl1_PanelEnable);
            chkTimeLine.CheckedChanged -= new EventHandler(chkTimeLine_CheckedChanged);
        }

        private void chkTimeLine_CheckedChanged(object sender, EventArgs e)
        {
            // The timeline state is updated before listeners are notified, so a handler reading
            // timeLineFields sees the new state.
            timeLineFields.Enabled = chkTimeLine.Checked;
            RaiseTimeLineCheckChangedEvent(chkTimeLine.Checked);
        }

        private void timeLineFieldsControl1_PanelEnable(object sender, EventArgs e)
        {
            // If the timeline's enabled state differs from the box, this flips the box, which runs
            // chkTimeLine_CheckedChanged and raises TimeLineCheckChanged.
            UpdatePanelCheck();
        }

        private void uiPanelManager1_PanelClosedChanged(object sender, Janus.Windows.UI.Dock.PanelActionEventArgs e)
        {
            // With the type fields closed, the timeline takes the whole area.
            if (uiPanelTypeFields.Closed)
            { uiPanelTimeLine.DockStyle = Janus.Windows.UI.Dock.PanelDockStyle.Fill; }
            else
            {
                // Otherwise the timeline goes back to Top, the designed layout, with the type
                // fields filling the rest.
                uiPanelTimeLine.DockStyle = Janus.Windows.UI.Dock.PanelDockStyle.Top;
            }
        }

        /// <summary>
        /// Opens the parent UIPanel and turns spell check on, unless the restricted path below
        /// closes both inner panels.
        /// </summary>
        public void Edit(bool isOpenedAsDocumentSubItem)
        {
            // Restricted path: a non-draft item opened by someone who is not its owner and not as
            // a sub-item, or any CustomAction item. Here the template's date rules decide whether
            // the timeline stays open.
            if ((!data.IsDraft && !data.IsItemsOwner(userID) && !isOpenedAsDocumentSubItem)
                || data.PrimaryDoc.DocType == (int)DocTypeEnum.CustomAction)
            {
                AllowModifyDates allowModifyDates = new AllowModifyDates();
                // Without a template row or its date JSON, the default AllowModifyDates rules
                // apply.
                if (template != null && template.Template != null && template.Template.Count > 0 && !template.Template[0].IsAllowModifyDateJSONNull())
                {
                    // Only the first template row's date JSON is read.
                    allowModifyDates = new AllowModifyDates(template.Template[0].AllowModifyDateJSON);
                }

                // Example: for a non-draft item the user does not own, opened directly, the
                // timeline closes when this check fails; if the type fields are already closed,
                // the method then hides the parent and returns early.
                if (AllowModifyDatesHelper.AllowModifyDatesCheck(allowModifyDates, data))
                {
                    // Dates may be changed, but the start date is locked.
                    timeLineFields.StartDateEnable(false);
                }
                else
                {
                    this.uiPanelTimeLine.Closed = true;
                }
                // With both inner panels closed there is nothing to show, so the parent closes and
                // spell check stays off.
                if (uiPanelTypeFields.Closed && uiPanelTimeLine.Closed)
                {
                    HidePanel();
                    return;
                }
            }
            // This point is reached for unrestricted items and for restricted ones that still show
            // a panel; without a parent UIPanel only spell check changes.
            Janus.Windows.UI.Dock.UIPanel parentPanel = GetParentUIPanel();

            if (parentPanel != null)
            {
                parentPanel.Closed = false;
            }
            customFieldsPanel.SetAllowSpellCheckCustomFields(true);
        }

        /// <summary>
        /// All four conditions must hold, so a draft returns false even for its owner; View handles
        /// drafts before calling this.
        /// </summary>
        private bool canEditOnView()
        {
            // Editing from view needs the UI setting, ownership, a non-draft item and the plain
            // Action type.
            if (ClientProxy.Instance.ABSettings.UI.CanViewAndEdit && !data.IsDraft && data.IsItemsOwner(userID) && data.PrimaryDoc.DocType == (int)DocTypeEnum.Task)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drafts are always editable here. Other items show the panel only when canEditOnView
        /// allows it.
        /// </summary>
        public void View()
        {
            if (data.IsDraft)
            {
                Edit(false);
            }
            else
            {
                if (canEditOnView())
                {
                    Edit(false);
                }
                else
                {
                    HidePanel();
                }
            }
        }

        /// <summary>
        /// This view and the ones below just close the parent panel and leave spell check and the
        /// timeline state as they are.
        /// </summary>
        public void ResponsesView()
        {
            HidePanel();
        }

        public void AttachmentsView()
        {
            HidePanel();
        }

        public void BestPracticeView()
        {
            HidePanel();
        }

        public void ProcessExplorerView()
        {
            HidePanel();
        }

        public void GraphicProcessExplorerView()
        {
            HidePanel();
        }

        /// <summary>
        /// Does nothing when the control is not hosted in a Janus UIPanel.
        /// </summary>
        private void HidePanel()
        {
            Janus.Windows.UI.Dock.UIPanel parentPanel = GetParentUIPanel();

            if (parentPanel != null)
            {
                parentPanel.Closed = true;
            }
        }

        public void ActionDocAddUsersView()
        {
            HidePanel();
        }

        public void ToOfflineMode()
        {
            // Only the flag is set here. Nothing in this class clears it.
            m_isOfflineMode = true;
            HidePanel();
        }

        public bool IsOfflineMode
        {
            get { return m_isOfflineMode; }
        }

        /// <summary>
        /// Runs when the control first loads and rescales only the timeline panel's height for
        /// non-standard DPI.
        /// </summary>
        private void CreatorFieldsPanel_Load(object sender, EventArgs e)
        {
            try
            {
                // The using block disposes the Graphics even when scaling throws.
                using (Graphics graphics = CreateGraphics())
                {
                    if (ScreenDPIHelper.IsCustomDPI(graphics))
                    {
                        // Panels[0] is uiPanelTimeLine, the first panel added in
                        // InitializeComponent.
                        uiPanelManager1.Panels[0].Height = ScreenDPIHelper.ScaleHeight(graphics, uiPanelManager1.Panels[0].Height);
                    }
                }
            }
            catch (Exception ex)
            {
                // If scaling fails, the panel keeps its designed height and loading goes on.
                Log.ClientLog.Error("Error while trying to scale panel height.", ex);
            }
        }

        private void RaiseTimeLineCheckChangedEvent(bool check)
        {
            // With no subscribers, the parent panel lookup is skipped.
            if (TimeLineCheckChanged != null)
            {
                Janus.Windows.UI.Dock.UIPanel parentPanel = GetParentUIPanel();

                // Toggles made while the parent panel is closed or missing are not reported.
                if (parentPanel != null && !parentPanel.Closed)
                {
                    TimeLineCheckChanged(this, new DueDateChangedEventArgs(check));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns uiPanelManager1, which was created with this container; child
            // controls are disposed through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The timeline panel is added to the manager before the type fields
        /// panel, which the Load handler's Panels[0] relies on. Each panel's Guid ties it to its
        /// dock entry, timeline Top and type fields Fill, which the closed-panel handler switches
        /// between.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreatorFieldsPanel));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.customFieldsPanel = new UserFieldsPanel();
            this.timeLineFields = new TimeLineDateTimeFieldsControl(true);
            this.uiPanelManager1 = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
            this.uiPanelTimeLine = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanelTimeLineCaptionContainer = new Janus.Windows.UI.Dock.UIPanelCaptionContainer();
            this.chkTimeLine = new System.Windows.Forms.CheckBox();
            this.uiPanelTimeLineContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.uiPanelTypeFields = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanelTypeFieldsCaptionContainer = new Janus.Windows.UI.Dock.UIPanelCaptionContainer();
            this.label1 = new System.Windows.Forms.Label();
            this.uiPanelTypeFieldsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelTimeLine)).BeginInit();
            this.uiPanelTimeLine.SuspendLayout();
            this.uiPanelTimeLineCaptionContainer.SuspendLayout();
            this.uiPanelTimeLineContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelTypeFields)).BeginInit();
            this.uiPanelTypeFields.SuspendLayout();
            this.uiPanelTypeFieldsCaptionContainer.SuspendLayout();
            this.uiPanelTypeFieldsContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // customFieldsPanel
            // 
            this.customFieldsPanel.BackColor = System.Drawing.Color.FromArgb(222, 237, 253);
            resources.ApplyResources(this.customFieldsPanel, "customFieldsPanel");
            this.customFieldsPanel.Name = "customFieldsPanel";
            this.customFieldsPanel.Type = UserFieldsPanel.FieldsType.Creator;
            // 
            // timeLineFields
            // 
            this.timeLineFields.BackColor = System.Drawing.Color.FromArgb(222, 237, 253);
            resources.ApplyResources(this.timeLineFields, "timeLineFields");
            this.timeLineFields.Name = "timeLineFields";
            // 
            // uiPanelManager1
            // 
            this.uiPanelManager1.ContainerControl = this;
            this.uiPanelManager1.PanelPadding.Bottom = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Bottom")));
            this.uiPanelManager1.PanelPadding.Left = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Left")));
            this.uiPanelManager1.PanelPadding.Right = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Right")));
            this.uiPanelManager1.PanelPadding.Top = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Top")));
            this.uiPanelManager1.SplitterSize = 1;
            this.uiPanelManager1.VisualStyle = (Janus.Windows.UI.Dock.PanelVisualStyle)4;
            this.uiPanelManager1.PanelClosedChanged += new Janus.Windows.UI.Dock.PanelActionEventHandler(this.uiPanelManager1_PanelClosedChanged);
            this.uiPanelTimeLine.Id = new System.Guid("3b47016a-53ee-425b-b05f-65e2dcf2c33c");
            this.uiPanelManager1.Panels.Add(this.uiPanelTimeLine);
            this.uiPanelTypeFields.Id = new System.Guid("8d2b61a2-dd66-4367-a618-ddae2ffedd32");
            this.uiPanelManager1.Panels.Add(this.uiPanelTypeFields);
            // 
            // Design Time Panel Info
            // 
            this.uiPanelManager1.BeginPanelInfo();
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("3b47016a-53ee-425b-b05f-65e2dcf2c33c"), Janus.Windows.UI.Dock.PanelDockStyle.Top, new System.Drawing.Size(211, 167), true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("8d2b61a2-dd66-4367-a618-ddae2ffedd32"), Janus.Windows.UI.Dock.PanelDockStyle.Fill, new System.Drawing.Size(211, 163), true);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("3b47016a-53ee-425b-b05f-65e2dcf2c33c"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("8d2b61a2-dd66-4367-a618-ddae2ffedd32"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.EndPanelInfo();
            // 
            // uiPanelTimeLine
            // 
            this.uiPanelTimeLine.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelTimeLine.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelTimeLine.ContainerCaption = true;
            this.uiPanelTimeLine.ContainerCaptionControl = this.uiPanelTimeLineCaptionContainer;
            this.uiPanelTimeLine.InnerContainer = this.uiPanelTimeLineContainer;
            resources.ApplyResources(this.uiPanelTimeLine, "uiPanelTimeLine");
            this.uiPanelTimeLine.Name = "uiPanelTimeLine";
            // 
            // uiPanelTimeLineCaptionContainer
            // 
            this.uiPanelTimeLineCaptionContainer.Controls.Add(this.chkTimeLine);
            resources.ApplyResources(this.uiPanelTimeLineCaptionContainer, "uiPanelTimeLineCaptionContainer");
            this.uiPanelTimeLineCaptionContainer.Name = "uiPanelTimeLineCaptionContainer";
            this.uiPanelTimeLineCaptionContainer.Panel = this.uiPanelTimeLine;
            // 
            // chkTimeLine
            // 
            this.chkTimeLine.BackColor = System.Drawing.Color.Transparent;
            this.chkTimeLine.Checked = true;
            this.chkTimeLine.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkTimeLine, "chkTimeLine");
            this.chkTimeLine.Name = "chkTimeLine";
            this.chkTimeLine.UseVisualStyleBackColor = false;
            // 
            // uiPanelTimeLineContainer
            // 
            this.uiPanelTimeLineContainer.Controls.Add(this.panel1);
            resources.ApplyResources(this.uiPanelTimeLineContainer, "uiPanelTimeLineContainer");
            this.uiPanelTimeLineContainer.Name = "uiPanelTimeLineContainer";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.timeLineFields);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // uiPanelTypeFields
            // 
            this.uiPanelTypeFields.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelTypeFields.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelTypeFields.ContainerCaption = true;
            this.uiPanelTypeFields.ContainerCaptionControl = this.uiPanelTypeFieldsCaptionContainer;
            this.uiPanelTypeFields.InnerContainer = this.uiPanelTypeFieldsContainer;
            resources.ApplyResources(this.uiPanelTypeFields, "uiPanelTypeFields");
            this.uiPanelTypeFields.Name = "uiPanelTypeFields";
            this.uiPanelTypeFields.TextAlignment = (Janus.Windows.UI.Dock.PanelTextAlignment)1;
            // 
            // uiPanelTypeFieldsCaptionContainer
            // 
            this.uiPanelTypeFieldsCaptionContainer.Controls.Add(this.label1);
            resources.ApplyResources(this.uiPanelTypeFieldsCaptionContainer, "uiPanelTypeFieldsCaptionContainer");
            this.uiPanelTypeFieldsCaptionContainer.Name = "uiPanelTypeFieldsCaptionContainer";
            this.uiPanelTypeFieldsCaptionContainer.Panel = this.uiPanelTypeFields;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // uiPanelTypeFieldsContainer
            // 
            this.uiPanelTypeFieldsContainer.Controls.Add(this.customFieldsPanel);
            resources.ApplyResources(this.uiPanelTypeFieldsContainer, "uiPanelTypeFieldsContainer");
            this.uiPanelTypeFieldsContainer.Name = "uiPanelTypeFieldsContainer";
            // 
            // CreatorFieldsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(222, 237, 253);
            this.Controls.Add(this.uiPanelTypeFields);
            this.Controls.Add(this.uiPanelTimeLine);
            this.Name = "CreatorFieldsPanel";
            this.Load += new System.EventHandler(this.CreatorFieldsPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelTimeLine)).EndInit();
            this.uiPanelTimeLine.ResumeLayout(false);
            this.uiPanelTimeLineCaptionContainer.ResumeLayout(false);
            this.uiPanelTimeLineContainer.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelTypeFields)).EndInit();
            this.uiPanelTypeFields.ResumeLayout(false);
            this.uiPanelTypeFieldsCaptionContainer.ResumeLayout(false);
            this.uiPanelTypeFieldsContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
