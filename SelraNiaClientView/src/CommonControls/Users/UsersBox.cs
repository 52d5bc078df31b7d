using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.View.Dialogs;
using SelraNia.Common.ClientDataSets;
using Janus.Windows.Common;
using Janus.Windows.EditControls;
using System.Diagnostics.Contracts;
using SelraNia.Common.Types;
using System.Data;
using SelraNia.Client.View.Properties;
using SelraNia.Client.Common.View;
using SelraNia.Shared.Resources;
using SelraNia.Client.Common;
using SelraNia.Common.Logging;

namespace SelraNia.Client.View.CommonControls.Users {
	public partial class UsersBox : UserControl, IUsersBox {
		public event EventHandler NamesChanged;

		public event EventHandler ResolvingStarted {
			add { UsersTextBox.ResolvingStarted += value; }
			remove { UsersTextBox.ResolvingStarted -= value; }
		}

		public event EventHandler ResolvingCompleted {
			add { UsersTextBox.ResolvingCompleted += value; }
			remove { UsersTextBox.ResolvingCompleted -= value; }
		}

		public event KeyEventHandler TextBoxKeyUp {
			add { UsersTextBox.TextBoxKeyUp += value; }
			remove { UsersTextBox.TextBoxKeyUp -= value; }
		}

		public event KeyEventHandler TextBoxKeyDown {
			add { UsersTextBox.TextBoxKeyDown += value; }
			remove { UsersTextBox.TextBoxKeyDown -= value; }
		}

		public event EventHandler TextBoxLostFocus {
			add { UsersTextBox.TextBoxLostFocus += value; }
			remove { UsersTextBox.TextBoxLostFocus -= value; }
		}

		public event EventHandler BeforeMessageBoxOpen;
		public event EventHandler AfterMessageBoxClosed;

		#region flatstyle controls
		[Description("Specifies the visual style the control uses to draw itself.")]
		[Localizable(false)]
		public Janus.Windows.GridEX.VisualStyle VisualStyle {
			get { return UsersTextBox.VisualStyle; }
			set { UsersTextBox.VisualStyle = value; }
		}

		[Localizable(false)]
		[Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
		public Janus.Windows.GridEX.Office2007ColorScheme Office2007ColorScheme {
			get { return UsersTextBox.Office2007ColorScheme; }
			set { UsersTextBox.Office2007ColorScheme = value; }
		}

		[Localizable(false)]
		[Description("Specifies the Color to be used as the base color for a custom Office2007 color scheme.")]
		public Color Office2007CustomColor {
			get { return UsersTextBox.Office2007CustomColor; }
			set { UsersTextBox.Office2007CustomColor = value; }
		}
		#endregion

		[Browsable(false)]
		public override string Text {
			get { return UsersTextBox.Text; }
			set { UsersTextBox.Text = value; }
		}

		[Browsable(false)]
		public int SelectionStart {
			get { return UsersTextBox.SelectionStart; }
			set { UsersTextBox.SelectionStart = value; }
		}

		private string buttonText = string.Empty;

		[Browsable(true)]
		[DefaultValue(0)]
		public int buttonsWidth {
			get {
				// Reports a wider button area once the text no longer fits beside the button. For
				// example, with a 24-pixel button the result grows to 40 (24 * 1.7 = 40.8,
				// truncated by the int cast).
				if (TextRenderer.MeasureText(Text, this.Font).Width <= Width - btnCheckNames.Width) {
					return btnCheckNames.Width;
				}
				else {
					return (int)(btnCheckNames.Width * 1.7);
				}
			}
		}

		[Browsable(false)]
		public bool AcceptsTab {
			set { UsersTextBox.AcceptsTab = value; }
		}

		[Browsable(true)]
		public Point GetcurrentCusrsorPosition {
			get { return (UsersTextBox.GetcurrentCusrsorPosition); }
		}

		[Browsable(true)]
		public string Delimiter {
			get { return UsersTextBox.Delimiter; }
			set { UsersTextBox.Delimiter = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IResolver Resolver { get { return UsersTextBox.Resolver; } }

		[Browsable(true)]
		[DefaultValue(true)]
		public bool ShowResolveButton {
			get { return ResolveButton.Visible; }
			set { ResolveButton.Visible = value; }
		}

		private enum ResolvedDataType {
			Names,
			IDs,
			Titles
		}

		public string ResolvedNamesIDs {
			get {
				return getResolvedPropertyCSV(ResolvedDataType.IDs);
			}
		}

		public string ResolvedNamesText {
			get {
				return getResolvedPropertyCSV(ResolvedDataType.Names);
			}
		}

		public string ResolvedNamesTitles {
			get {
				return getResolvedPropertyCSV(ResolvedDataType.Titles);
			}
		}

		public bool isGroupsAllowed {
			// Groups are offered only for multi-user modes and never when a custom field is bound.
			get { return SelectionMode != UserSelectionMode.SingleUser && customFieldRow == null; }
		}

		private CDocDataSet dataSource;

		[Browsable(false)]
		public CDocDataSet CDocDataSetSource {
			get { return dataSource; }
			set { dataSource = value; }
		}

		[Browsable(true)]
		public UserSelectionMode SelectionMode {
			get { return UsersTextBox.SelectionMode; }
			set { UsersTextBox.SelectionMode = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<IResolvable> ResolvedNames {
			get { return UsersTextBox.ResolvedNames; }
			set {
				// Without a resolver the assignment is dropped silently, so binding before the
				// inner text box has a resolver leaves the list unchanged.
				if (Resolver == null) {
					return;
				}
				UsersTextBox.ResolvedNames = value;
			}
		}

		private bool isReadonly;

		[DefaultValue(false)]
		public bool ReadOnly {
			get { return isReadonly; }
			set {
				isReadonly = value;
				usersTextBox1.ReadOnly = isReadonly;
				btnCheckNames.Enabled = !isReadonly;
			}
		}
		
		private bool autoHideButton;

		[DefaultValue(false)]
		public bool AutoHideButton {
			get {
				return autoHideButton;
			}
			set {				
				autoHideButton = value;
				btnCheckNames.Visible = !autoHideButton;
			}
		}

		private bool buttonVisible;

		[DefaultValue(false)]
		public bool ButtonVisible {
			get {
				return buttonVisible;
			}
			set {
				buttonVisible = value;
				btnCheckNames.Visible = buttonVisible;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SuperTipSettings ToolTipSettings {
			set { janusSuperTip1.SetSuperTip(btnCheckNames, value); }
		}

		private UIButton ResolveButton { get { return btnCheckNames; } }

		private bool suppressHide;

		private UsersTextBox UsersTextBox { get { return usersTextBox1; } }

		Timer autoHideTimer = new Timer();

		SelraNia.Common.Logging.LoggingTimer timer = new LoggingTimer();

		public UsersBox() {
			InitializeComponent();
			if (this.UsersTextBox != null) {
				this.UsersTextBox.NamesChanged += OnNamesChanged;
			}
		}

		/// <summary>
		/// clears the displayed users names
		/// </summary>
		public void ClearNames() {
			UsersTextBox.ClearAllItems();
		}

		/// <summary>
		/// Use when you have a resolved list of users that you want to display
		/// </summary>
		/// <param name="names">the resolved items</param>
		/// <param name="clearOldNames">Wether to clear the current list of users</param>
		public void AddResolvedNames(List<IResolvable> names, bool clearOldNames, bool cancelable) {
			UsersTextBox.AddResolvedItems(names, clearOldNames, cancelable);
		}

		/// <summary>
		/// Use when you have an unresolved list of users and you want to display the resolved list of users
		/// </summary>
		/// <param name="nameList">The unresolved users</param>
		/// <param name="clearOldNames">Wether to clear the current list of names</param>
		public void AddUnresolvedNames(List<string> nameList, bool clearOldNames, bool cancelable) {
			UsersTextBox.AddUnresolvedItems(nameList, clearOldNames, cancelable);
		}

		/// <summary>
		/// Use when you have an unresolved list of users concatenated  by a delimiter and you want to display the resolved list of users
		/// </summary>
		/// <param name="concatenatedNames">The unresolved users</param>
		/// <param name="delimiter">The delimiter</param>
		/// <param name="clearOldNames">Wether to clear the current list of names</param>
		public void AddUnresolvedNames(string concatenatedNames, string delimiter, bool clearOldNames, bool cancelable) {
			if (string.IsNullOrEmpty(concatenatedNames)) {
				return;
			}
			List<string> nameList = new List<string>();
			// Empty entries are dropped and each name is trimmed, so "a; ;b" with ";" gives "a",
			// "", "b". The blank middle entry survives because trimming happens after the split.
			string[] splitted = concatenatedNames.Split(new string[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);
			foreach (var item in splitted) {
				nameList.Add(item.Trim());
			}
			UsersTextBox.AddUnresolvedItems(nameList, clearOldNames, cancelable);
		}

		public void AddUnresolvedNames(string concatenatedNames, bool clearOldNames, bool cancelable) {
			AddUnresolvedNames(concatenatedNames, Delimiter, clearOldNames, cancelable);
		}

		/// <summary>
		/// Opens the address book with the currently displayed resolved users and displays the users approved there
		/// </summary>
		/// <param name="buttonText">The button text that was clicked on</param>

		public void OpenGAL(string buttonText) {
			if (UsersTextBox.Resolver != null) {
				List<IResolvable> approvedNames = new List<IResolvable>();

				List<IResolvable> resolvedNamesPassedToGAL = new List<IResolvable>();
				string[] existingNames = UsersTextBox.Text.Split(new char[] { ';' });
				foreach (IResolvable resolvable in ResolvedNames) {
					// Only resolved entries whose name still appears somewhere in the visible text
					// are handed to the address book. This is a substring match, so "Ann" is also
					// kept when the text holds "Anna".
					if (this.Text.IndexOf(resolvable.Name) > -1) {
						resolvedNamesPassedToGAL.Add(resolvable);
					}
				}

				// The address book reopens until the user cancels or picks within the single-user
				// limit. An empty or null result ends the loop.
				while (true) {
					if (!isGroupsAllowed) { 
						approvedNames = UsersTextBox.Resolver.OpenGAL(buttonText, resolvedNamesPassedToGAL, false, false);
					} else {
						approvedNames = UsersTextBox.Resolver.OpenGAL(buttonText, resolvedNamesPassedToGAL, false);
					}
					
					if (approvedNames == null || approvedNames.Count == 0) {
						break;
					}
					if ((SelectionMode == UserSelectionMode.SingleUser || SelectionMode == UserSelectionMode.SingleUserOrGroup) && approvedNames.Count > 1) {
						// These calls bracket the modal box so listeners can suspend behaviour
						// that would react to the focus change.
						OnBeforeMessageBoxOpen();
						LocalizedMessageBox.Show(Captions.ErrorMultiUserSelection, Captions.TitleInformation, MessageBoxExButtons.OK, MessageBoxIcon.Information);
						OnAfterMessageBoxClosed();
						continue;
					}
					break;
				}
				// An empty list from the address book still replaces the current names. Only a
				// null result leaves them unchanged.
				if (approvedNames != null) {
					UsersTextBox.ResolvedNames = approvedNames;
				}
			}
		}

		private DocRightsEnum docRightsEnum;

		/// <summary>
		/// Use for binding CDocDataset datasources
		/// </summary>
		/// <param name="docDS">CDocDs</param>
		public void Bind(CDocDataSet docDS, DocRightsEnum docRightsEnum) {
			CDocDataSetSource = docDS;
			// Clearing the custom field row makes EndCurrentEdit write to the dataset rather than
			// to a stale field.
			customFieldRow = null;
			this.docRightsEnum = docRightsEnum;

			timer.Restart();

			ResolvedNames = createUserList(docDS, docRightsEnum);
		}

		private CDocDataSet.CustomFieldsRow customFieldRow;

		/// <summary>
		/// Use this method if you are databinding a customfield
		/// </summary>
		/// <param name="row">the candidate custom field row</param>
		public void Bind(CDocDataSet.CustomFieldsRow row) {
			// Nulling the dataset source makes EndCurrentEdit take the custom-field branch.
			CDocDataSetSource = null;
			customFieldRow = row;
			ResolvedNames = createUserList(row);
		}

		/// <summary>
		/// Converts a customfield row to a resolved IResolvable list
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		private List<IResolvable> createUserList(CDocDataSet.CustomFieldsRow row) {
			// A null ID string or a null display string yields an empty list rather than an error.
			string idStr = row.IsStringValueNull() ? null : row.StringValue;
			string names = row.IsFieldDisplayStringNull() ? null : row.FieldDisplayString;

			if (idStr == null || names == null) {
				return new List<IResolvable>();
			}

			// IDs are always comma-separated, while display names use the configurable Delimiter.
			// EndCurrentEdit writes them in the same two formats.
			string[] ids = idStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			string[] namesSplit = names.Split(Delimiter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

			// The two lists must line up one to one, or an ArgumentException is thrown. A name
			// that itself contains the delimiter breaks this check.
			if (ids.Length != namesSplit.Length) {
				throw new ArgumentException("There are " + ((ids.Length > namesSplit.Length) ? "more" : "less") + " IDs then names in the custom field row");
			}

			List<IResolvable> users = new List<IResolvable>();
			for (int i = 0; i < ids.Length; i++) {
				// Only the IDs are resolved. Names whose ID does not resolve are skipped, so the
				// result can be shorter than the field.
				IResolvable res = Resolver.ResolveUserName(ids[i].Trim());
				if (res != null) {
					users.Add(res);
				}
			}

			return users;
		}

		/// <summary>
		/// Converts the docDS to list of resolvables
		/// </summary>
		/// <param name="docDS"></param>
		/// <returns></returns>
		private List<IResolvable> createUserList(CDocDataSet docDS, DocRightsEnum right) {

			var approvedUsers = new List<IResolvable>();

			// The filter compares the Right column with the enum's integer value.
			string rightsFilter = "Right = " + (int)right;

			//rights must be displayed according to sortindex
			var rightsTable = new DataView(docDS.Rights, rightsFilter, "SortIndex", DataViewRowState.CurrentRows);
			foreach (DataRowView viewRow in rightsTable) {
				var rightsRow = ((CDocDataSet.RightsRow)viewRow.Row);

				CDocDataSet.UsersRow user = rightsRow.UsersRow;

				//if right is change from user then take only the from user
				if (right == DocRightsEnum.ADMINISTRATOR && user.PrincipalID != docDS.PrimaryDoc.FromUser ) {
					continue;
				}

				// This placeholder is always overwritten by one of the two resolve calls below.
				IResolvable resVal = new ResolvedGALEntry(user.PrincipalName);

				try {
					// The email is preferred and the principal name is used when the email is
					// empty. If the silent lookup throws, the non-silent lookup by principal name
					// is tried instead.
					resVal = Resolver.ResolveUserNameSilent(string.IsNullOrEmpty(user.Email) ? user.PrincipalName : user.Email);
				} catch (Exception ex) {
					Log.ClientLog.Debug("createUserList error: ", ex);
					resVal = Resolver.ResolveUserName(user.PrincipalName);
				}

				if (resVal != null) {
					// When the resolver returned only an address as the name, the stored principal
					// name is shown instead.
					if (resVal.Name == resVal.SMTPAddress && user != null && !string.IsNullOrEmpty(user.PrincipalName) && resVal.Name != user.PrincipalName) {
						resVal.Name = user.PrincipalName;
					}

					approvedUsers.Add(resVal);
				}
			}

			return approvedUsers;
		}

		/// <summary>
		/// If UsersBox is bound to CDocDataset then this method has to be invoked to save added users into DS...
		/// </summary>
		public void EndCurrentEdit() {
			List<IResolvable> resolvedUsers = UsersTextBox.ResolvedNames;

			if (CDocDataSetSource != null) {
				//use for CDocDataset
				Resolver.AddUsersToDataSource(resolvedUsers, CDocDataSetSource, docRightsEnum);
			} else if (customFieldRow != null) {
				System.Text.StringBuilder sbUserIds = new System.Text.StringBuilder();
				System.Text.StringBuilder sbUserNames = new System.Text.StringBuilder();

				foreach (IResolvable resUser in resolvedUsers) {
					// The custom field is written as comma-joined SMTP addresses plus
					// delimiter-joined names. createUserList reads these back, so both formats
					// must stay in step.
					sbUserIds.Append(resUser.SMTPAddress).Append(",");
					sbUserNames.Append(resUser.Name).Append(Delimiter + " ");
				}

				if (sbUserIds.Length > 0 && sbUserNames.Length > 0) {
					// Only the final character of each list is removed. For the names this is the
					// trailing space, so the delimiter stays: "A; B; " becomes "A; B;".
					sbUserIds.Remove(sbUserIds.Length - 1, 1);
					sbUserNames.Remove(sbUserNames.Length - 1, 1);
				}

				customFieldRow.FieldDisplayString = sbUserNames.ToString();
				customFieldRow.StringValue = sbUserIds.ToString();
			}
		}

		/// <summary>
		/// Will resolve all users that are not resolved.
		/// </summary>
		public void ResolveAll() {
			ResolveAll(null, false, false);
		}

		/// <summary>
		/// Will resolve all users that are not resolved
		/// </summary>
		/// <param name="cancelable">If cancelable is false, then if some users are not resolved,
		/// then a dialog will be open and the user will have the chance to enter the missing users name.  else nothing will happend</param>
		public void ResolveAll(bool cancelable) {
			ResolveAll(null, cancelable, false);
		}

		/// <summary>
		/// Will resolve all users that are not resolved
		/// </summary>
		/// <param name="owner">Window that will  be the owner window of the dialog</param>
		/// <param name="cancelable">If cancelable is false, then if some users are not resolved,
		/// then a dialog will be open and the user will have the chance to enter the missing users name.  else nothing will happend</param>
		public void ResolveAll(IWin32Window owner, bool cancelable) {
			ResolveAll(owner, cancelable, false);
		}

		/// <summary>
		/// Will resolve all users that are not resolved
		/// </summary>
		/// <param name="owner">Window that will  be the owner window of the dialog</param>
		/// <param name="cancelable">If cancelable is false, then if some users are not resolved,
		/// then a dialog will be open and the user will have the chance to enter the missing users name.  else nothing will happend</param>
		/// <param name="silent">the users resolution will take place in silent mode (no UI interaction, popups)</param>
		public void ResolveAll(IWin32Window owner, bool cancelable, bool silent) {
			UsersTextBox.ResolveAll(owner, cancelable, silent);
		}

		/// <summary>
		/// Will resolve all users that are not resolved
		/// </summary>
		/// <param name="owner">Window that will  be the owner window of the dialog</param>
		public void ResolveAll(IWin32Window owner) {
			UsersTextBox.ResolveAll(owner, false, false);
		}

		private string getResolvedPropertyCSV(ResolvedDataType type) {
			var sb = new System.Text.StringBuilder();
			var resolvedNames = ResolvedNames;
			foreach (var user in resolvedNames) {
				string val;

				//from what data to take
				if (type == ResolvedDataType.Names) {
					val = user.Name;
				} else if (type == ResolvedDataType.Titles) {
					val = user.JobTitle;
				} else {
					val = user.SMTPAddress;
				}

				// An empty title or address falls back to the display name, so each user always
				// contributes one entry.
				if (string.IsNullOrEmpty(val)) {
					val = user.Name;
				}

				sb.Append(val).Append(Delimiter).Append(" ");
			}

			string res = sb.ToString();
			if (resolvedNames.Count > 0) {
				// The trailing delimiter and space are cut off. For example, "a; b; " becomes "a;
				// b". An empty list returns an empty string.
				res = res.Substring(0, res.Length - " ".Length - Delimiter.Length);
			}

			return res;
		}

		/// <summary>
		/// Show warning dialog about multiuser is not allowed by the designer
		/// </summary>
		public static void ShowOnlySingleUserAllowedWarning() {
			ShowOnlySingleUserAllowedWarning(null);
		}

		/// <summary>
		/// Show warning dialog about multiuser is not allowed by the designer
		/// </summary>
		/// <param name="owner"></param>
		public static void ShowOnlySingleUserAllowedWarning(IWin32Window owner) {
			MessageBox.Show(owner, Properties.Resources.OnlySingleUserAllowed, Properties.Resources.PayAttention, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private void btnCheckNames_Click(object sender, EventArgs e) {
			UsersTextBox.ResolveAll(false);
		}

		private void usersTextBox1_MouseHover(object sender, EventArgs e) {
			if (AutoHideButton && buttonVisible) {
				btnCheckNames.Visible = true;
			}
		}

		protected override void OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);
			if (AutoHideButton && buttonVisible) {
				btnCheckNames.Visible = true;
			}
		}

		private void usersTextBox1_MouseLeave(object sender, EventArgs e) {
			if (AutoHideButton && buttonVisible) {
				autoHideTimer.Interval = 2000;
				// A new Tick handler is attached on every mouse leave and never removed, so
				// handlers pile up. Each one stops the timer and hides the button unless the
				// pointer is over it.
				autoHideTimer.Tick += (EventHandler)delegate(object c, EventArgs d) {
					autoHideTimer.Stop();
					if (!suppressHide) {
						btnCheckNames.Visible = false;
					}
				};
				autoHideTimer.Start();
			}
		}

		private void btnCheckNames_MouseHover(object sender, EventArgs e) {
			// While the pointer rests on the button, the auto-hide timer leaves it visible.
			suppressHide = true;
		}

		private void btnCheckNames_MouseLeave(object sender, EventArgs e) {
			suppressHide = false;
		}

		private void OnNamesChanged(object sender, EventArgs e) {
			// Every change to the names is written back to the bound dataset or custom field
			// before listeners are told.
			EndCurrentEdit();
			if (NamesChanged != null) {
				NamesChanged(this, e);
			}
		}

		protected virtual void OnBeforeMessageBoxOpen() {
			if (BeforeMessageBoxOpen != null) {
				BeforeMessageBoxOpen(this, EventArgs.Empty);
			}
		}

		protected virtual void OnAfterMessageBoxClosed() {
			if (AfterMessageBoxClosed != null) {
				AfterMessageBoxClosed(this, EventArgs.Empty);
			}
		}

	    /// <summary>
	    /// Hover and leave subscriptions go to the inner text box, because it covers the control
	    /// surface.
	    /// </summary>
	    public new event EventHandler MouseHover
	    {
	        add { this.usersTextBox1.MouseHover += value; }
	        remove { this.usersTextBox1.MouseHover -= value; }
	    }


        public new event EventHandler MouseLeave {
            add { this.usersTextBox1.MouseLeave += value; }
            remove { this.usersTextBox1.MouseLeave -= value; }
        }
    }
}
