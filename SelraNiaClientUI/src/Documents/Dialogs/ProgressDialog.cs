/*
 * Non-modal progress window with a bar, a status label and image, a history list that can be
 * expanded, and OK, Cancel, Hide and Details buttons. The caller drives it by assigning
 * ProgressDetails, which updates the controls, logs the history line, shows the form and raises
 * Start. Setting ProgressValue raises ValueChanged. At exactly 100 that chains into End, which
 * disables Cancel. The dialog's events are private, so outside code subscribes through the
 * ProgressEvents object in AllProgressEvents, which forwards add and remove to this instance.
 * Every handler receives the current ProgressDetails item rather than event-specific data.
 */
using SelraNia.Client.UI.Documents.CommonControls;
using SelraNia.Common.Types;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace SelraNia.Client.UI.Documents.Dialogs
{
	public class ProgressDialog : Form
	{
		public class ProgressDetailsItem
		{
			private bool canCancel;

			private string historyMessage;

			private Image image;

			private string message;

			public string Message
			{
				get
				{
					return message;
				}
				set
				{
					message = value;
				}
			}

			public string HistoryMessage
			{
				get
				{
					return historyMessage;
				}
				set
				{
					historyMessage = value;
				}
			}

			public bool CanCancel
			{
				get
				{
					return canCancel;
				}
				set
				{
					canCancel = value;
				}
			}

			public Image Image
			{
				get
				{
					return image;
				}
				set
				{
					image = value;
				}
			}

			public ProgressDetailsItem(string message, string historyMessage, Image image, bool canCancel)
			{
				this.message = message;
				this.historyMessage = historyMessage;
				this.image = image;
				this.canCancel = canCancel;
			}

			/// <summary>
			/// Uses the same text for the status line and the history entry, with no image and
			/// cancelling allowed.
			/// </summary>
			public static ProgressDetailsItem GetNewProgressItem(string message)
			{
				return new ProgressDetailsItem(message, message, null, true);
			}
		}

		public class ProgressDialogEventArgs
		{
			private ProgressDetailsItem details;

			public ProgressDetailsItem Details;

			public ProgressDialogEventArgs(ProgressDetailsItem details)
			{
				this.details = details;
				Details = details;
			}
		}

		/// <summary>
		/// The internal constructor means only this assembly can build one. It keeps a reference to
		/// its dialog and wraps that dialog's private events.
		/// </summary>
		public class ProgressEvents
		{
			private ProgressDialog dialog;

			public event ProgressDialogEventHandler ProgressStart
			{
				add
				{
					dialog.ProgressStart += value;
				}
				remove
				{
					dialog.ProgressStart -= value;
				}
			}

			public event ProgressDialogEventHandler ProgressEnd
			{
				add
				{
					dialog.ProgressEnd += value;
				}
				remove
				{
					dialog.ProgressEnd -= value;
				}
			}

			public event ProgressDialogEventHandler ProgressOK
			{
				add
				{
					dialog.ProgressOK += value;
				}
				remove
				{
					dialog.ProgressOK -= value;
				}
			}

			public event ProgressDialogEventHandler ProgressCancel
			{
				add
				{
					dialog.ProgressCancel += value;
				}
				remove
				{
					dialog.ProgressCancel -= value;
				}
			}

			public event ProgressDialogEventHandler ProgressPause
			{
				add
				{
					dialog.ProgressPause += value;
				}
				remove
				{
					dialog.ProgressPause -= value;
				}
			}

			public event ProgressDialogEventHandler ProgressMoreDetails
			{
				add
				{
					dialog.ProgressMoreDetails += value;
				}
				remove
				{
					dialog.ProgressMoreDetails -= value;
				}
			}

			public event ProgressDialogEventHandler ProgressLessDetails
			{
				add
				{
					dialog.ProgressLessDetails += value;
				}
				remove
				{
					dialog.ProgressLessDetails -= value;
				}
			}

			public event ProgressDialogEventHandler ProgressValueChanged
			{
				add
				{
					dialog.ProgressValueChanged += value;
				}
				remove
				{
					dialog.ProgressValueChanged -= value;
				}
			}

			public event ProgressDialogEventHandler ProgressHide
			{
				add
				{
					dialog.ProgressHide += value;
				}
				remove
				{
					dialog.ProgressHide -= value;
				}
			}

			internal ProgressEvents(ProgressDialog dialog)
			{
				this.dialog = dialog;
			}
		}

		/// <summary>
		/// Handlers receive the dialog's current ProgressDetails, which is null if it was never
		/// assigned.
		/// </summary>
		public delegate void ProgressDialogEventHandler(ProgressDetailsItem progressDetails);

		/// <summary>
		/// Selects which private event raiseProgressEvent fires.
		/// </summary>
		private enum ProgressDialogEventsEnum
		{
			Start = 0,
			End,
			OK,
			Cancel,
			Pause,
			MoreDetails,
			LessDetails,
			ValueChanged,
			Hide,
		}

		private Button btnCancel;

		private Button btnDetails;

		private Button btnHide;

		private Button btnOK;

		private CheckBox chkOption;

		private ProgressEvents events;

		private Label lblExp;

		private Label lblText;

		private long m_userID;

		private bool m_canHide = true;

		private bool moreInfoShown;

		private ListBox lstDetailsHistory;

		private PictureBox pictureBox1;

		private ProgressBar progressBar1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IWin32Window owner;

		private ProgressDetailsItem progressDetails;

		private event ProgressDialogEventHandler ProgressStart;

		private event ProgressDialogEventHandler ProgressEnd;

		private event ProgressDialogEventHandler ProgressOK;

		private event ProgressDialogEventHandler ProgressCancel;

		private event ProgressDialogEventHandler ProgressPause;

		private event ProgressDialogEventHandler ProgressMoreDetails;

		private event ProgressDialogEventHandler ProgressLessDetails;

		private event ProgressDialogEventHandler ProgressValueChanged;

		public event ProgressDialogEventHandler ProgressHide;

		[Browsable(false)]
		public ProgressBarStyle ProgressBarStyle
		{
			get
			{
				return progressBar1.Style;
			}
			set
			{
				progressBar1.Style = value;
			}
		}

		[Browsable(false)]
		public ProgressEvents AllProgressEvents
		{
			get
			{
				return events;
			}
			set
			{
				events = value;
			}
		}

		[Browsable(false)]
		public ProgressDetailsItem ProgressDetails
		{
			get
			{
				return progressDetails;
			}
			// The value must not be null, because its members are read right away. With no owner,
			// Show() is called on every assignment. With an owner, Show(owner) is called only
			// while the form is hidden. start() then reapplies Message and CanCancel and raises
			// Start, so Start fires on every assignment, not just the first.
			set
			{
				progressDetails = value;
				ProgressText = value.Message;
				pictureBox1.Image = value.Image;
				CanCancel = value.CanCancel;
				appendHistory(ProgressDetails.HistoryMessage);
				if (owner == null)
				{
					Show();
				}
				else if (!Visible)
				{
					Show(owner);
				}
				start();
			}
		}

		[Browsable(false)]
		public int ProgressValue
		{
			get
			{
				return progressBar1.Value;
			}
			set
			{
				// ProgressBar rejects values outside Minimum..Maximum with
				// ArgumentOutOfRangeException before any event fires. For example, setting 100
				// raises ValueChanged, whose built-in handler raises End and disables Cancel. The
				// 100 is fixed and does not follow the bar's Maximum.
				progressBar1.Value = value;
				raiseProgressEvent(ProgressDialogEventsEnum.ValueChanged);
				Refresh();
			}
		}

		[Browsable(false)]
		public string ProgressText
		{
			get
			{
				return lblText.Text;
			}
			set
			{
				lblText.Text = value;
				Refresh();
			}
		}

		[Browsable(false)]
		public Image ProgressImage
		{
			get
			{
				return pictureBox1.Image;
			}
			set
			{
				pictureBox1.Image = value;
			}
		}

		[Browsable(false)]
		public bool EnableHide
		{
			get
			{
				return btnHide.Visible;
			}
			set
			{
				btnHide.Visible = value;
			}
		}

		[Browsable(false)]
		public string HideCaption
		{
			get
			{
				return btnHide.Text;
			}
			set
			{
				btnHide.Text = value;
			}
		}

		[Browsable(false)]
		public bool HideExplanationText
		{
			get
			{
				return lblExp.Visible;
			}
			set
			{
				lblExp.Visible = value;
			}
		}

		[Browsable(false)]
		public long UserID
		{
			get
			{
				return m_userID;
			}
			set
			{
				m_userID = value;
			}
		}

		[Browsable(false)]
		public bool DetailsVisible
		{
			get
			{
				return moreInfoShown;
			}
			set
			{
				// Acts only on a real change. Showing adds the list height plus 15 to the form,
				// for example a 100-pixel list grows the form by 115, and hiding subtracts the
				// same amount. Repeating the current state changes nothing and raises no event.
				if (value || !moreInfoShown)
				{
					if (value && !moreInfoShown)
					{
						Height += lstDetailsHistory.Height + 15;
						moreInfoShown = true;
						raiseProgressEvent(ProgressDialogEventsEnum.MoreDetails);
					}
				}
				else
				{
					Height -= lstDetailsHistory.Height + 15;
					moreInfoShown = false;
					raiseProgressEvent(ProgressDialogEventsEnum.LessDetails);
				}
			}
		}

		[Browsable(false)]
		public bool CanCancel
		{
			get
			{
				return btnCancel.Enabled;
			}
			set
			{
				btnCancel.Enabled = value;
			}
		}

		[Browsable(false)]
		public bool CanHide
		{
			get
			{
				return m_canHide;
			}
			set
			{
				m_canHide = value;
			}
		}

		[Browsable(false)]
		public bool OptionVisible
		{
			get
			{
				return chkOption.Visible;
			}
			set
			{
				chkOption.Visible = value;
			}
		}

		[Browsable(false)]
		public bool OptionEnabled
		{
			get
			{
				return chkOption.Enabled;
			}
			set
			{
				chkOption.Enabled = value;
			}
		}

		[Browsable(false)]
		public bool OptionChecked
		{
			get
			{
				return chkOption.Checked;
			}
			set
			{
				chkOption.Checked = value;
			}
		}

		[Browsable(false)]
		public string OptionMessage
		{
			get
			{
				return chkOption.Text;
			}
			set
			{
				chkOption.Text = value;
			}
		}

		[Browsable(false)]
		public new IWin32Window Owner
		{
			[DebuggerNonUserCode]
			get
			{
				return owner;
			}
			[DebuggerNonUserCode]
			set
			{
				owner = value;
			}
		}

		public string FinishButtonCaption
		{
			get
			{
				return btnOK.Text;
			}
			set
			{
				btnOK.Text = value;
			}
		}

		public bool DetailsButtonVisible
		{
			get
			{
				return btnDetails.Visible;
			}
			set
			{
				btnDetails.Visible = value;
			}
		}

		public ProgressDialog(long userID)
		{
			m_userID = userID;
			InitializeComponent();
			// Runs after InitializeComponent, so these values override whatever the resources set
			// for the picture.
			pictureBox1.Size = new Size(48, 48);
			pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			// Must be created before registerEvents and before any caller reads AllProgressEvents.
			// Otherwise subscribing through AllProgressEvents would dereference null.
			events = new ProgressEvents(this);
			registerEvents();
		}

		public void AppendHistory(string text)
		{
			appendHistory(text);
		}

		public void EnableFinish()
		{
			btnOK.Enabled = true;
		}

		private void start()
		{
			lblText.Text = ProgressDetails.Message;
			btnCancel.Enabled = ProgressDetails.CanCancel;
			raiseProgressEvent(ProgressDialogEventsEnum.Start);
		}

		/// <summary>
		/// Copies the chosen delegate into a local before the null check and passes the current
		/// ProgressDetails to it. Every enum value has its own case, so the starting value is
		/// always replaced.
		/// </summary>
		private void raiseProgressEvent(ProgressDialogEventsEnum eventToRaise)
		{
			ProgressDialogEventHandler progressDialogEventHandler = this.ProgressStart;
			switch (eventToRaise)
			{
			case ProgressDialogEventsEnum.Start:
				progressDialogEventHandler = this.ProgressStart;
				break;
			case ProgressDialogEventsEnum.End:
				progressDialogEventHandler = this.ProgressEnd;
				break;
			case ProgressDialogEventsEnum.OK:
				progressDialogEventHandler = this.ProgressOK;
				break;
			case ProgressDialogEventsEnum.Cancel:
				progressDialogEventHandler = this.ProgressCancel;
				break;
			case ProgressDialogEventsEnum.Pause:
				progressDialogEventHandler = this.ProgressPause;
				break;
			case ProgressDialogEventsEnum.MoreDetails:
				progressDialogEventHandler = this.ProgressMoreDetails;
				break;
			case ProgressDialogEventsEnum.LessDetails:
				progressDialogEventHandler = this.ProgressLessDetails;
				break;
			case ProgressDialogEventsEnum.ValueChanged:
				progressDialogEventHandler = this.ProgressValueChanged;
				break;
			case ProgressDialogEventsEnum.Hide:
				progressDialogEventHandler = this.ProgressHide;
				break;
			}
			if (progressDialogEventHandler != null)
			{
				progressDialogEventHandler(ProgressDetails);
			}
		}

		private void registerEvents()
		{
			// These internal handlers subscribe in the constructor, ahead of any outside handler.
			// Delegates run in subscription order, so End disables Cancel before outside End
			// handlers run.
			ProgressValueChanged += ProgressDialog_ProgressValueChanged;
			ProgressEnd += ProgressDialog_ProgressEnd;
		}

		private void ProgressDialog_ProgressEnd(ProgressDetailsItem progressDetails)
		{
			btnCancel.Enabled = false;
		}

		/// <summary>
		/// Null text is ignored. Selecting the last item scrolls the list to the newest entry.
		/// </summary>
		private void appendHistory(string text)
		{
			if (text != null)
			{
				lstDetailsHistory.Items.Add(text);
				lstDetailsHistory.SelectedIndex = lstDetailsHistory.Items.Count - 1;
				Refresh();
			}
		}

		private void resetProgressBar()
		{
			progressBar1.Value = 0;
		}

		private void SetCloseWordAfterPublishCheckBox()
		{
		}

		/// <summary>
		/// Only raises Hide. The form itself stays visible unless a ProgressHide handler hides it.
		/// </summary>
		private void btnHide_Click(object sender, EventArgs e)
		{
			raiseProgressEvent(ProgressDialogEventsEnum.Hide);
		}

		private void ProgressDialog_ProgressValueChanged(ProgressDetailsItem progressDetails)
		{
			if (progressBar1.Value == 100)
			{
				raiseProgressEvent(ProgressDialogEventsEnum.End);
			}
		}

		/// <summary>
		/// Handlers see Cancel while the form is still open, and only then is it closed.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			raiseProgressEvent(ProgressDialogEventsEnum.Cancel);
			Close();
		}

		/// <summary>
		/// Raises OK before closing, so handlers can still read the dialog's state. The button is
		/// enabled from outside through EnableFinish.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			raiseProgressEvent(ProgressDialogEventsEnum.OK);
			Close();
		}

		private void btnPause_Click(object sender, EventArgs e)
		{
			raiseProgressEvent(ProgressDialogEventsEnum.Pause);
		}

		private void btnDetails_Click(object sender, EventArgs e)
		{
			DetailsVisible = !DetailsVisible;
		}

		private void ProgressDialog_Load(object sender, EventArgs e)
		{
			SetCloseWordAfterPublishCheckBox();
		}

		/// <summary>
		/// ControlBox is false, so there is no title-bar close button, and the form is closed
		/// through the OK and Cancel handlers.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgressDialog));
			this.progressBar1 = new ProgressBar();
			this.lblText = new Label();
			this.pictureBox1 = new PictureBox();
			this.btnCancel = new Button();
			this.btnDetails = new Button();
			this.lstDetailsHistory = new ListBox();
			this.btnOK = new Button();
			this.btnHide = new Button();
			this.chkOption = new CheckBox();
			this.lblExp = new Label();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			// 
			// lblText
			// 
			resources.ApplyResources(this.lblText, "lblText");
			this.lblText.Name = "lblText";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// btnDetails
			// 
			resources.ApplyResources(this.btnDetails, "btnDetails");
			this.btnDetails.Name = "btnDetails";
			this.btnDetails.UseVisualStyleBackColor = true;
			this.btnDetails.Click += new EventHandler(this.btnDetails_Click);
			// 
			// lstDetailsHistory
			// 
			resources.ApplyResources(this.lstDetailsHistory, "lstDetailsHistory");
			this.lstDetailsHistory.FormattingEnabled = true;
			this.lstDetailsHistory.Name = "lstDetailsHistory";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnHide
			// 
			resources.ApplyResources(this.btnHide, "btnHide");
			this.btnHide.Name = "btnHide";
			this.btnHide.UseVisualStyleBackColor = true;
			this.btnHide.Click += new EventHandler(this.btnHide_Click);
			// 
			// chkOption
			// 
			resources.ApplyResources(this.chkOption, "chkOption");
			this.chkOption.Checked = true;
			this.chkOption.CheckState = CheckState.Checked;
			this.chkOption.Name = "chkOption";
			this.chkOption.UseVisualStyleBackColor = true;
			// 
			// lblExp
			// 
			resources.ApplyResources(this.lblExp, "lblExp");
			this.lblExp.ForeColor = Color.Gray;
			this.lblExp.Name = "lblExp";
			// 
			// ProgressDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.lblExp);
			this.Controls.Add(this.chkOption);
			this.Controls.Add(this.btnHide);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lstDetailsHistory);
			this.Controls.Add(this.btnDetails);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "ProgressDialog";
			this.ShowIcon = false;
			this.Load += new EventHandler(this.ProgressDialog_Load);
			((ISupportInitialize)this.pictureBox1).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
