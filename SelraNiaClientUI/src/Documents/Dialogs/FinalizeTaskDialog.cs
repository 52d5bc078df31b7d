/*
 * Collects how a task is finalized: completed or cancelled, a date, comments, and follow-up
 * options for sub-tasks, the recycling bin and parent links. The constructor builds the controls,
 * then stores the finalization type and uses it to preset which radio buttons and check boxes are
 * checked, enabled or visible. After the dialog closes, the caller reads the choices through
 * read-only properties, and CompleteAction and CompleteActionParam turn the control states into
 * enum values. The two radio handlers keep the outcome choices mutually exclusive, and the link
 * runs a spell check on the comments.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Resources;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Documents.CommonControls;
using SelraNia.Common.Types;
using Janus.Windows.UI;

namespace SelraNia.Client.UI.Documents.Dialogs
{
	/// <summary>
	/// Summary description for FinalizeTaskDialog.
	/// </summary>
	public class FinalizeTaskDialog : BaseOkCancelDialog
	{
		#region Fields...

		FinalizationType	finalizationType;
		private System.ComponentModel.IContainer components;
				
		#endregion

		#region Controls...

        private ABDateOnlyCalendarCombo dtpFinalizationDate;
		private Label lblMarkTaskAs;
		private Label lblDate;
		private Label lblComments;
		private GroupBox grbxOtherActions;
		private CheckBox chkApplyToSubTasks;
		private GroupBox grbxFinalization;
		private RadioButton radioCompleted;
		private RadioButton radioCancelled;
		private LinkLabel lnkCheckSpelling;
		private SpellCheckTextBox txtComments;
        private CheckBox chkSendToRecyclingBin;
        /// <summary>
        /// In Completion and CreatorDeletion modes this box is hidden and keeps its unchecked
        /// designer state, so RemoveFromParents reads false there.
        /// </summary>
        private CheckBox chkRemoveFromParents;
		
		
		#endregion		
		
		#region Constructors...

		/// <summary>
		/// Without an argument the dialog opens as a completion, with both radio buttons locked.
		/// </summary>
		public FinalizeTaskDialog() : this(FinalizationType.Completion)
		{
			
		}

		/// <summary>
		/// The type must be one of the three handled values, or construction throws
		/// InvalidEnumArgumentException.
		/// </summary>
		public FinalizeTaskDialog(FinalizationType type)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // This runs after InitializeComponent because it sets Checked, Enabled and Visible on
            // the controls that call creates.
            PerformOtherInitializations(type);
		}
		
		#endregion		

		#region Overriden methods...
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose; a finalizer call goes
			// straight to the base.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinalizeTaskDialog));
            this.radioCompleted = new System.Windows.Forms.RadioButton();
            this.radioCancelled = new System.Windows.Forms.RadioButton();
            this.grbxFinalization = new System.Windows.Forms.GroupBox();
            this.lnkCheckSpelling = new System.Windows.Forms.LinkLabel();
            this.lblMarkTaskAs = new System.Windows.Forms.Label();
            this.dtpFinalizationDate = new SelraNia.Client.UI.CommonControls.ABDateOnlyCalendarCombo();
            this.txtComments = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.lblComments = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.grbxOtherActions = new System.Windows.Forms.GroupBox();
            this.chkRemoveFromParents = new System.Windows.Forms.CheckBox();
            this.chkSendToRecyclingBin = new System.Windows.Forms.CheckBox();
            this.chkApplyToSubTasks = new System.Windows.Forms.CheckBox();
            this.mainPanel.SuspendLayout();
            this.grbxFinalization.SuspendLayout();
            this.grbxOtherActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.AccessibleDescription = null;
            this.mainPanel.AccessibleName = null;
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackgroundImage = null;
            this.mainPanel.Controls.Add(this.grbxOtherActions);
            this.mainPanel.Controls.Add(this.grbxFinalization);
            this.mainPanel.Font = null;
            // 
            // chkBoxPublic
            // 
            this.chkBoxPublic.AccessibleDescription = null;
            this.chkBoxPublic.AccessibleName = null;
            resources.ApplyResources(this.chkBoxPublic, "chkBoxPublic");
            this.chkBoxPublic.BackgroundImage = null;
            this.chkBoxPublic.Font = null;
            this.chkBoxPublic.Icon = null;
            this.chkBoxPublic.Image = null;
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // radioCompleted
            // 
            this.radioCompleted.AccessibleDescription = null;
            this.radioCompleted.AccessibleName = null;
            resources.ApplyResources(this.radioCompleted, "radioCompleted");
            this.radioCompleted.BackgroundImage = null;
            this.radioCompleted.Font = null;
            this.radioCompleted.Name = "radioCompleted";
            this.radioCompleted.CheckedChanged += new System.EventHandler(this.radioCompleted_CheckedChanged);
            // 
            // radioCancelled
            // 
            this.radioCancelled.AccessibleDescription = null;
            this.radioCancelled.AccessibleName = null;
            resources.ApplyResources(this.radioCancelled, "radioCancelled");
            this.radioCancelled.BackgroundImage = null;
            this.radioCancelled.Font = null;
            this.radioCancelled.Name = "radioCancelled";
            this.radioCancelled.CheckedChanged += new System.EventHandler(this.radioCancelled_CheckedChanged);
            // 
            // grbxFinalization
            // 
            this.grbxFinalization.AccessibleDescription = null;
            this.grbxFinalization.AccessibleName = null;
            resources.ApplyResources(this.grbxFinalization, "grbxFinalization");
            this.grbxFinalization.BackgroundImage = null;
            this.grbxFinalization.Controls.Add(this.lnkCheckSpelling);
            this.grbxFinalization.Controls.Add(this.radioCompleted);
            this.grbxFinalization.Controls.Add(this.radioCancelled);
            this.grbxFinalization.Controls.Add(this.lblMarkTaskAs);
            this.grbxFinalization.Controls.Add(this.dtpFinalizationDate);
            this.grbxFinalization.Controls.Add(this.txtComments);
            this.grbxFinalization.Controls.Add(this.lblComments);
            this.grbxFinalization.Controls.Add(this.lblDate);
            this.grbxFinalization.Font = null;
            this.grbxFinalization.Name = "grbxFinalization";
            this.grbxFinalization.TabStop = false;
            // 
            // lnkCheckSpelling
            // 
            this.lnkCheckSpelling.AccessibleDescription = null;
            this.lnkCheckSpelling.AccessibleName = null;
            resources.ApplyResources(this.lnkCheckSpelling, "lnkCheckSpelling");
            this.lnkCheckSpelling.Font = null;
            this.lnkCheckSpelling.Name = "lnkCheckSpelling";
            this.lnkCheckSpelling.TabStop = true;
            this.lnkCheckSpelling.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCheckSpelling_LinkClicked);
            // 
            // lblMarkTaskAs
            // 
            this.lblMarkTaskAs.AccessibleDescription = null;
            this.lblMarkTaskAs.AccessibleName = null;
            resources.ApplyResources(this.lblMarkTaskAs, "lblMarkTaskAs");
            this.lblMarkTaskAs.Font = null;
            this.lblMarkTaskAs.Name = "lblMarkTaskAs";
            // 
            // dtpFinalizationDate
            // 
            this.dtpFinalizationDate.AccessibleDescription = null;
            this.dtpFinalizationDate.AccessibleName = null;
            resources.ApplyResources(this.dtpFinalizationDate, "dtpFinalizationDate");
            this.dtpFinalizationDate.BackgroundImage = null;
            this.dtpFinalizationDate.Name = "dtpFinalizationDate";
            this.dtpFinalizationDate.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2007;
            // 
            // dtpFinalizationDate.DropDownCalendar
            // 
            this.dtpFinalizationDate.DropDownCalendar.AccessibleDescription = null;
            this.dtpFinalizationDate.DropDownCalendar.AccessibleName = null;
            this.dtpFinalizationDate.DropDownCalendar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.Anchor")));
            this.dtpFinalizationDate.DropDownCalendar.BackgroundImage = null;
            this.dtpFinalizationDate.DropDownCalendar.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.BackgroundImageLayout")));
            this.dtpFinalizationDate.DropDownCalendar.DayOfWeekAbbreviation = ((Janus.Windows.CalendarCombo.DayOfWeekAbbreviation)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.DayOfWeekAbbreviation")));
            this.dtpFinalizationDate.DropDownCalendar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.Dock")));
            this.dtpFinalizationDate.DropDownCalendar.FirstDayOfWeek = ((Janus.Windows.CalendarCombo.CalendarDayOfWeek)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.FirstDayOfWeek")));
            this.dtpFinalizationDate.DropDownCalendar.FirstMonth = new System.DateTime(2007, 3, 1, 0, 0, 0, 0);
            this.dtpFinalizationDate.DropDownCalendar.Font = ((System.Drawing.Font)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.Font")));
            this.dtpFinalizationDate.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.HeaderFont")));
            this.dtpFinalizationDate.DropDownCalendar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.ImeMode")));
            this.dtpFinalizationDate.DropDownCalendar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.RightToLeft")));
            this.dtpFinalizationDate.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2007;
            this.dtpFinalizationDate.DropDownCalendar.Visible = ((bool)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.Visible")));
            this.dtpFinalizationDate.DropDownCalendar.WeekNumbers = ((bool)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.WeekNumbers")));
            this.dtpFinalizationDate.DropDownCalendar.WeekRule = ((System.Globalization.CalendarWeekRule)(resources.GetObject("dtpFinalizationDate.DropDownCalendar.WeekRule")));
            this.dtpFinalizationDate.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            // 
            // txtComments
            // 
            this.txtComments.AccessibleDescription = null;
            this.txtComments.AccessibleName = null;
            resources.ApplyResources(this.txtComments, "txtComments");
            this.txtComments.BackgroundImage = null;
            this.txtComments.Font = null;
            this.txtComments.Name = "txtComments";
            // 
            // lblComments
            // 
            this.lblComments.AccessibleDescription = null;
            this.lblComments.AccessibleName = null;
            resources.ApplyResources(this.lblComments, "lblComments");
            this.lblComments.Font = null;
            this.lblComments.Name = "lblComments";
            // 
            // lblDate
            // 
            this.lblDate.AccessibleDescription = null;
            this.lblDate.AccessibleName = null;
            resources.ApplyResources(this.lblDate, "lblDate");
            this.lblDate.Font = null;
            this.lblDate.Name = "lblDate";
            // 
            // grbxOtherActions
            // 
            this.grbxOtherActions.AccessibleDescription = null;
            this.grbxOtherActions.AccessibleName = null;
            resources.ApplyResources(this.grbxOtherActions, "grbxOtherActions");
            this.grbxOtherActions.BackgroundImage = null;
            this.grbxOtherActions.Controls.Add(this.chkRemoveFromParents);
            this.grbxOtherActions.Controls.Add(this.chkSendToRecyclingBin);
            this.grbxOtherActions.Controls.Add(this.chkApplyToSubTasks);
            this.grbxOtherActions.Font = null;
            this.grbxOtherActions.Name = "grbxOtherActions";
            this.grbxOtherActions.TabStop = false;
            // 
            // chkRemoveFromParents
            // 
            this.chkRemoveFromParents.AccessibleDescription = null;
            this.chkRemoveFromParents.AccessibleName = null;
            resources.ApplyResources(this.chkRemoveFromParents, "chkRemoveFromParents");
            this.chkRemoveFromParents.BackgroundImage = null;
            this.chkRemoveFromParents.Font = null;
            this.chkRemoveFromParents.Name = "chkRemoveFromParents";
            // 
            // chkSendToRecyclingBin
            // 
            this.chkSendToRecyclingBin.AccessibleDescription = null;
            this.chkSendToRecyclingBin.AccessibleName = null;
            resources.ApplyResources(this.chkSendToRecyclingBin, "chkSendToRecyclingBin");
            this.chkSendToRecyclingBin.BackgroundImage = null;
            this.chkSendToRecyclingBin.Checked = true;
            this.chkSendToRecyclingBin.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSendToRecyclingBin.Font = null;
            this.chkSendToRecyclingBin.Name = "chkSendToRecyclingBin";
            // 
            // chkApplyToSubTasks
            // 
            this.chkApplyToSubTasks.AccessibleDescription = null;
            this.chkApplyToSubTasks.AccessibleName = null;
            resources.ApplyResources(this.chkApplyToSubTasks, "chkApplyToSubTasks");
            this.chkApplyToSubTasks.BackgroundImage = null;
            this.chkApplyToSubTasks.Font = null;
            this.chkApplyToSubTasks.Name = "chkApplyToSubTasks";
            // 
            // FinalizeTaskDialog
            // 
            this.AcceptButton = null;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Name = "FinalizeTaskDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.grbxFinalization.ResumeLayout(false);
            this.grbxFinalization.PerformLayout();
            this.grbxOtherActions.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Initializations...

		private void PerformOtherInitializations(FinalizationType type)
		{
			// The field must be set first, because the mode switch reads the field rather than a
			// parameter.
			this.finalizationType = type;
			accomodateDialogForFinalizationType();

		}


		/// <summary>
		/// This method disables certain controls based on whether
		/// the action is 1. whether the action is completed, or
		/// 2. the action is openned by a responsible
		/// </summary>
		private void accomodateDialogForFinalizationType() 
		{
			
			// Recycling bin is checked in every mode. Only a cancellation lets the user switch
			// between completed and cancelled.
			switch (finalizationType)
			{
				// Both radios are locked on completed, so CompleteAction always returns COMPLETE
				// here, while the sub-task box stays usable.
				case FinalizationType.Completion: 
					radioCompleted.Checked			= true;
					radioCompleted.Enabled			= false;
					radioCancelled.Enabled			= false;
                    chkRemoveFromParents.Enabled    = false;
                    chkRemoveFromParents.Visible    = false;
                    chkSendToRecyclingBin.Checked   = true;
					break;
				// Setting Checked here already fires radioCancelled_CheckedChanged, because
				// InitializeComponent wired it, so radioCompleted is cleared before the user sees
				// the dialog.
				case FinalizationType.CreatorDeletion:
					radioCancelled.Checked			= true;
					radioCompleted.Enabled			= true;
					radioCancelled.Enabled			= true;
                    chkRemoveFromParents.Visible    = false;
                    chkSendToRecyclingBin.Checked   = true;
					break;
                // A responsible opening the action cannot change the outcome or apply it to
                // sub-tasks, and remove-from-parents is forced off but stays visible.
                case FinalizationType.RecipientDeletion:
					radioCompleted.Checked			= true;
					radioCompleted.Enabled			= false;
					radioCancelled.Enabled			= false;
					chkApplyToSubTasks.Enabled		= false;
                    chkSendToRecyclingBin.Checked   = true;
                    chkRemoveFromParents.Enabled    = false;
                    // This mode clears the box explicitly, so REMOVE_PARENT_RELATIONS never enters
                    // CompleteActionParam whatever the designer state was.
                    chkRemoveFromParents.Checked    = false;
					break;
				// Any other value, including an undefined integer cast to the enum, aborts
				// construction.
				default: 
					throw new InvalidEnumArgumentException("FinalizationType",(int)finalizationType,typeof(FinalizationType));
			}
		}
		

		#endregion

		#region Properties...

		/// <summary>
		/// This returns the text as typed, with no trimming, and an empty string when nothing was
		/// entered.
		/// </summary>
		public string Comments
		{
			get
			{
				return txtComments.Text;
			}
		}


		/// <summary>
		/// For a date-only format this returns noon of the chosen day, as
		/// ABDateTimeCalendarCombo.Value adjusts it.
		/// </summary>
		public System.DateTime FinalizationDate
		{
			get
			{
				// The value is read live from the control, so read it before the dialog is
				// disposed.
				return dtpFinalizationDate.Value;
			}
		}


		public bool ApplyToSubTasks
		{
			get
			{
				return chkApplyToSubTasks.Checked;
			}
		}

        public bool SendToRecyclingBin
        {
            get
            {
                return chkSendToRecyclingBin.Checked;
            }
        }

        public bool RemoveFromParents
        {
            get
            {
                return chkRemoveFromParents.Checked;
            }
        }

        /// <summary>
        /// Cancel only when the cancel radio is checked, so any other state counts as Complete.
        /// </summary>
        public CompleteActionEnum CompleteAction
        {
            get
            {
                return radioCancelled.Checked ?
                    CompleteActionEnum.CANCEL :
                    CompleteActionEnum.COMPLETE;
            }
        }

        /// <summary>
        /// Flags combine, so both boxes checked gives ToSubTasks | RemoveFromParents. Neither
        /// checked gives None.
        /// </summary>
        public CompleteActionParamEnum CompleteActionParam
        {
            get
            {
                // For example, with only sub-tasks checked the result is
                // APPLY_TO_SUB_DOC_CREATED_BY_ME alone.
                CompleteActionParamEnum p = CompleteActionParamEnum.NONE;
                if (chkApplyToSubTasks.Checked)
                    p |= CompleteActionParamEnum.APPLY_TO_SUB_DOC_CREATED_BY_ME;
                if (chkRemoveFromParents.Checked)
                    p |= CompleteActionParamEnum.REMOVE_PARENT_RELATIONS;
                return p;
            }
        }

        #endregion

        #region Events Handling...

        private const bool MustEnterRemarksAtCompletion = false;

        protected override string HelpTopic
        {
            get
            {
                // This is a fixed relative page path for this dialog's help topic.
                return "working_with_selrania_in_outlook/complete_an_action_item.html";
            }
        }

		/// <summary>
		/// Each radio handler clears the other, so at most one is checked even if the buttons are
		/// moved out of a shared container.
		/// </summary>
		private void radioCompleted_CheckedChanged(object sender, EventArgs e)
		{
			// The handler fires on both checking and unchecking. Acting only when checked stops a
			// loop: clearing the other radio fires its handler with Checked false, which does
			// nothing.
			if (radioCompleted.Checked)
			{
				radioCancelled.Checked = false;
			}
		}

		private void radioCancelled_CheckedChanged(object sender, EventArgs e)
		{
			if (radioCancelled.Checked)
			{
				radioCompleted.Checked = false;
			}
		}


		/// <summary>
		/// The completion notice shows only when the check returns something other than
		/// NoErrorsFound.
		/// </summary>
		private void lnkCheckSpelling_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The check runs on the comments box, so the text the user corrects is the text
			// Comments returns.
			if (txtComments.CheckSpelling() != SelraNia.Client.Common.Spelling.SpellingResult.NoErrorsFound) 
				SpellCheckHelper.DisplaySpellCheckComplete();
		}	

		#endregion

	}
}
