/*
 * Builds a "SelraNia Filter" command bar in an Outlook explorer with three combo boxes (document
 * type, status, related to me) and shortcut buttons, and turns the combo selections into a folder
 * view filter. CreateFilterBar has to run before anything else: it finds or adds the bar, creates
 * its controls, then fills the lists and restores saved defaults. When a combo changes, its Change
 * handler calls FilterChanged, which maps the three ListIndex values to a mail type and option
 * enums, builds a Filter through FilterFactory and hands its string to
 * OutlookFolderManager.ChangeCurrentABFolderView, then stores the new index in local storage. The
 * m_initializingComboBoxes flag is shared by all these paths and blocks filtering while lists are
 * being set or a filter is already being applied.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using SelraNia.Common.Types;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI.Filters;
using SelraNia.Office.OutlookAddIn.UI.Resx;

using Microsoft.Office.Core;

using SelraNia.Client.Process.Proxy;

using StatusSummeryEnumResx = SelraNia.Shared.Resources.Enums.StatusSummeryEnum;
using StatusEnumResx = SelraNia.Shared.Resources.Enums.StatusEnum;
using SearchWhereUserInEnumResx = SelraNia.Shared.Resources.Enums.SearchWhereUserInEnum;

namespace SelraNia.Office.OutlookAddIn.UI {
	partial class ABOutlookFilterBar : OutlookGUIControl {
		/// <summary>
		/// Index is 1-based.
		/// </summary>
		private const int INDEX_START = 1;

		/// <summary>
		/// Index for the items in the Select Document Type combo box
		/// </summary>
		private const int INDEX_TASKS = 1;
		/// <summary>
		/// These continue the 1-based positions of the type combo; GetABMailTypeByIndex and
		/// GetDocTypeOpt both switch on them, so reordering the items means changing all of them
		/// together.
		/// </summary>
		private const int INDEX_MEETINGS = 2;
		private const int INDEX_ALL_ABDOCUMENTS = 3;

		private CommandBar m_ABFilterBar;
		private CommandBarComboBox m_selectDocumentTypeComboBox;
		private CommandBarComboBox m_selectDocumentStatusComboBox;
		private CommandBarComboBox m_selectDocumentRelatedToMeComboBox;

		private CommandBarButton m_openTemplatesManagerShortcutButton;
		private CommandBarButton m_openSearchesManagerShortcutButton;
		private CommandBarButton m_openQuickSearchShortcutButton;
		private CommandBarButton m_openReportsManagerShortcutButton;
		private CommandBarButton m_openRecurrentTasksWindowShortcutButton;

		/// <summary>
		/// Holds the CanUseFilters value so initialFilterList can apply it to the combos even when
		/// it was set before they existed.
		/// </summary>
		private bool m_canUserFilters;

		/// <summary>
		/// Starts true so that no Change event raised before initialFilterList finishes can apply a
		/// filter or write a default; FilterChanged also sets it while a filter is applied.
		/// </summary>
		private bool m_initializingComboBoxes = true;

		#region ctors

		/// <summary>
		/// Initializes a new instance of the ABOutlookFilterBar class.
		/// </summary>
		/// <param name="explorer">The explorer that the filter bar will be in.</param>
		internal ABOutlookFilterBar(OutlookExplorer explorer)
			: base(explorer) {
		}
		#endregion ctors

		#region methods

		#region CreateFilterBar

		/// <summary>
		/// The order matters: the bar must exist before its controls are created, and the combos
		/// must exist before initialFilterList fills and selects them.
		/// </summary>
		internal void CreateFilterBar() {
			createFilterBar();
			createFilterBarSubItems();
			initialFilterList();
		}

		/// <summary>
		/// A second call returns at once; otherwise a bar already named "SelraNia Filter" is
		/// reused, else a temporary, non-menu bar is added at the top, and it starts hidden until
		/// Visible is set.
		/// </summary>
		private void createFilterBar() {
			if (m_ABFilterBar != null) {
				return;
			}

			m_ABFilterBar = GetShortcutBarByName("SelraNia Filter");
			if (m_ABFilterBar == null) {
				m_ABFilterBar = _explorer.OLExplorer.CommandBars.Add("SelraNia Filter",
					MsoBarPosition.msoBarTop, false, true);
			}

			m_ABFilterBar.Visible = false;
		}

		/// <summary>
		/// Intializes the value and lists of the comboBoxes  and calls the method
		/// to initialize the filter.
		/// </summary>
		private void initialFilterList() {
			m_initializingComboBoxes = true;

			// The name is appended to the three relation items, giving entries such as the "From"
			// text followed by a space and the user name.
			string userName = AddInManager.Instance.OutlookFolderManager.GetUserName(_explorer.CurrentSelraNiaUserID);

			m_selectDocumentTypeComboBox.Enabled = m_selectDocumentRelatedToMeComboBox.Enabled = m_selectDocumentStatusComboBox.Enabled = m_canUserFilters;

			// Each counter starts at 1 and is bumped once per item added, so after four items it
			// is 5 and DropDownLines gets 4; when a list is already filled nothing is added and
			// its counter stays at 1.
			int i = INDEX_START;
			int j = INDEX_START;
			string[] strings;
			// Items are only added to an empty list, so running this again on a reused bar does
			// not duplicate them.
			if (m_selectDocumentStatusComboBox == null || m_selectDocumentStatusComboBox.ListCount == 0) {
				strings = new string[] { StatusSummeryEnumResx.ResourceManager.GetString(StatusSummeryEnum.OPEN_STATUSES.ToString()), 
					StatusSummeryEnumResx.ResourceManager.GetString(StatusSummeryEnum.COMPLETED_STATUSES.ToString()),
					MiscResx.STATUS_OPEN,
					StatusEnumResx.ResourceManager.GetString(StatusEnum.Waiting.ToString()) };

				m_selectDocumentStatusComboBox.DropDownWidth = getLongestStringLength(strings);

				foreach (string str in strings) {
					m_selectDocumentStatusComboBox.AddItem(str, i++);
				}
			}

			if (m_selectDocumentRelatedToMeComboBox == null || m_selectDocumentRelatedToMeComboBox.ListCount == 0) {
				// Position 1 of this list is read as "all relations" by GetRelationOpt; positions
				// 2, 3 and 4 are the From, To and Cc entries.
				strings = new string[] { StatusSummeryEnumResx.ResourceManager.GetString(StatusSummeryEnum.OPEN_STATUSES.ToString()),
					SearchWhereUserInEnumResx.ResourceManager.GetString(SearchWhereUserInEnum.Task_From.ToString()) + " " + userName,
					SearchWhereUserInEnumResx.ResourceManager.GetString(SearchWhereUserInEnum.Task_To.ToString()) + " " + userName,
					SearchWhereUserInEnumResx.ResourceManager.GetString(SearchWhereUserInEnum.Task_Cc.ToString()) + " " + userName,
					};

				m_selectDocumentRelatedToMeComboBox.DropDownWidth = getLongestStringLength(strings);

				foreach (string str in strings) {
					m_selectDocumentRelatedToMeComboBox.AddItem(str, j++);
				}
			}

			m_selectDocumentStatusComboBox.DropDownLines = i - 1;
			m_selectDocumentRelatedToMeComboBox.DropDownLines = j - 1;

			// Cleared after ListIndex and the default lookup are set, so they neither apply the
			// filter nor save a default; the explorer applies the filter once the bar exists.
			m_selectDocumentRelatedToMeComboBox.ListIndex = 1;
			m_selectDocumentStatusComboBox.ListIndex = 1;
			// Only the status combo gets its saved default here; the related-to-me default is
			// restored by PopulateRelatedToMeList.
			GetDefaultFilter(FilterEnum.Status, m_selectDocumentStatusComboBox);

			m_initializingComboBoxes = false;
		}

		#endregion CreateFilterBar

		/// <summary>
		/// Rewrites positions 2 to 4 in place with the given user name, leaving position 1 and the
		/// item count unchanged, then restores the saved relation default.
		/// </summary>
		internal void PopulateRelatedToMeList(string userName)
		{
			m_selectDocumentRelatedToMeComboBox.set_List(ABOutlookFilterBar.INDEX_START + 1, SearchWhereUserInEnumResx.ResourceManager.GetString(SearchWhereUserInEnum.Task_From.ToString()) + " " + userName);
			m_selectDocumentRelatedToMeComboBox.set_List(ABOutlookFilterBar.INDEX_START + 2, SearchWhereUserInEnumResx.ResourceManager.GetString(SearchWhereUserInEnum.Task_To.ToString()) + " " + userName);
			m_selectDocumentRelatedToMeComboBox.set_List(ABOutlookFilterBar.INDEX_START + 3, SearchWhereUserInEnumResx.ResourceManager.GetString(SearchWhereUserInEnum.Task_Cc.ToString()) + " " + userName);

			GetDefaultFilter(FilterEnum.RelatedToMe, m_selectDocumentRelatedToMeComboBox);
		}

		/// <summary>
		/// Does nothing unless SaveFilterDefaults is on; otherwise reads the stored index with 1 as
		/// fallback, and an index past the list end is reset, e.g. a stored 5 with 4 items becomes
		/// 1.
		/// </summary>
		private void GetDefaultFilter(FilterEnum filter, CommandBarComboBox comboBox) {
			if (ClientProxy.Instance.ABSettings.UI.SaveFilterDefaults) {
				int index = INDEX_START;
				index = ClientProxy.Instance.LocalStorageAPI.Read<int>(CommandManager.GetFiterKey(filter), INDEX_START);
				index = index <= comboBox.ListCount ? index : INDEX_START;
				comboBox.ListIndex = index;
			}
		}

		/// <summary>
		/// Applies the current selections without saving any default.
		/// </summary>
		internal void ApplyViewFilter() {
			FilterChanged();
		}

		/// <summary>
		/// Returns the SelraNia mail type determined by the index.
		/// </summary>
		/// <param name="index">The index for which to determine the mail type.</param>
		/// <returns>The corresponding SelraNia mail type.</returns>
		private ABMailType GetABMailTypeByIndex(int index) {
			// Index 3 (all documents) and any other unmatched index fall through to MTD.
			ABMailType retVal = ABMailType.MTD;

			if (index == INDEX_TASKS) {
				retVal = ABMailType.Task;
			} else if (index == INDEX_MEETINGS) {
				retVal = ABMailType.Meeting;
			}
			return retVal;
		}

		/// <summary>
		/// Measures each string in 8 pt Tahoma and returns the widest width truncated plus 5
		/// pixels, e.g. 120.6 gives 125.
		/// </summary>
		private int getLongestStringLength(string[] strings)
		{
			float result = 0;

			foreach (string str in strings)
			{
				float stringLength = (new Control()).CreateGraphics().MeasureString(str, new Font("Tahoma", 8)).Width;
				if (stringLength > result)
				{
					result = stringLength;
				}
			}

			return (int)result + 5;
		
		}

		/// <summary>
		/// The filter is applied before the index is saved, so a view change that throws leaves the
		/// previous default stored. Nothing is saved while the combos are being initialized.
		/// </summary>
		private void FilterChanged(FilterEnum filterKey, int value)
		{
			if (m_initializingComboBoxes)
			{
				return;
			}
			FilterChanged();
			ClientProxy.Instance.LocalStorageAPI.Write(CommandManager.GetFiterKey(filterKey), value);
		}

		/// <summary>
		/// The flag is raised before the view change so any Change event fired during it returns at
		/// once; finally lowers it even when building the filter or switching the view throws, and
		/// the exception still reaches the caller.
		/// </summary>
		private void FilterChanged() {

			#region prevent re-filter loop
			if (m_initializingComboBoxes) {
				return;
			}
			m_initializingComboBoxes = true;
			#endregion prevent re-filter loop

			try {
				int index = m_selectDocumentTypeComboBox.ListIndex;

				ABMailType mailType = GetABMailTypeByIndex(index);

				Filter filter = FilterFactory.CreateFilter(mailType);
				// The filter is built for the explorer's current SelraNia user name, not the name
				// shown in the relation items.
				filter.Username = _explorer.CurrentSelraNiaUserName;

				DocTypeOptions dtOptions = GetDocTypeOpt();
				RelationOptions relOptions = GetRelationOpt();
				StatusOptions stOptions = GetStatusOpt();

				filter.DocTypeOpt = dtOptions;
				filter.RelationOpt = relOptions;
				filter.StatusOpt = stOptions;

				string filterString = filter.CreateFilterString();

				AddInManager.Instance.OutlookFolderManager.ChangeCurrentABFolderView(mailType,
					filterString);
			}
			finally {
				m_initializingComboBoxes = false;
			}
		}

		/// <summary>
		/// Position 1 gives ActionMail, 2 gives ActionDoc, and 3 or anything else gives All.
		/// </summary>
		private DocTypeOptions GetDocTypeOpt() {
			switch (m_selectDocumentTypeComboBox.ListIndex) {
				case INDEX_TASKS:
					return DocTypeOptions.ActionMail;
				case INDEX_MEETINGS:
					return DocTypeOptions.ActionDoc;
				case INDEX_ALL_ABDOCUMENTS:
				default:
					return DocTypeOptions.All;
			}
		}

		private RelationOptions GetRelationOpt() {
			// Subtracting 1 makes positions 2, 3 and 4 map to From, To and CC; position 1 and any
			// out-of-range index give All.
			switch (m_selectDocumentRelatedToMeComboBox.ListIndex - 1) {
				case 1:
					return RelationOptions.From;
				case 2:
					return RelationOptions.To;
				case 3:
					return RelationOptions.CC;
				default:
					return RelationOptions.All;
			}
		}

		private StatusOptions GetStatusOpt() {
			// Positions 2, 3 and 4 map to Unread, Open and Completed; position 1 and any other
			// index give All.
			switch (m_selectDocumentStatusComboBox.ListIndex - 1) {
				case 1:
					return StatusOptions.Unread;
				case 2:
					return StatusOptions.Open;
				case 3:
					return StatusOptions.Completed;
				default:
					return StatusOptions.All;
			}

		}
		#endregion methods

		protected override void ReleaseUnmanagedResources() {
			base.ReleaseUnmanagedResources();
		}


		#region properties

		/// <summary>
		/// Reads and writes the bar directly, so it needs CreateFilterBar to have run first.
		/// </summary>
		internal override bool Visible {
			get {
				return m_ABFilterBar.Visible;
			}
			set {
				m_ABFilterBar.Visible = value;
			}
		}
		internal override CommandBarControls ControlsOnGUI {
			get {
				return m_ABFilterBar.Controls;
			}
		}
		/// <summary>
		/// CommandBarControls is 1-based, so the loop runs from 1 to Count and sets every control
		/// on the bar, combos and shortcut buttons alike.
		/// </summary>
		internal override bool EnableAllButtons {
			set {
				CommandBarControls controls = m_ABFilterBar.Controls;

				int controlCount = controls.Count;

				for (int i = 1; i <= controlCount; ++i) {
					controls[i].Enabled = value;
				}
			}
		}
		/// <summary>
		/// Touches only the three combos and the recurrent tasks button, and sets them without
		/// regard to m_canUserFilters.
		/// </summary>
		internal override bool EnableButtons {
			set {
				m_selectDocumentTypeComboBox.Enabled =
					m_selectDocumentStatusComboBox.Enabled =
					m_selectDocumentRelatedToMeComboBox.Enabled =
					m_openRecurrentTasksWindowShortcutButton.Enabled = value;
			}
		}

		/// <summary>
		/// The null checks let this be set before the combos exist; initialFilterList later applies
		/// the stored value.
		/// </summary>
		internal bool CanUseFilters {
			get { return m_canUserFilters; }
			set {
				m_canUserFilters = value;
				if (m_selectDocumentTypeComboBox != null)
					m_selectDocumentTypeComboBox.Enabled = value;
				if (m_selectDocumentRelatedToMeComboBox != null)
					m_selectDocumentRelatedToMeComboBox.Enabled = value;
				if (m_selectDocumentStatusComboBox != null)
					m_selectDocumentStatusComboBox.Enabled = value;
			}
		}

		/// <summary>
		/// Each of these setters records the permission in the base class and then enables or
		/// disables the matching shortcut button; only the recurrent task setter checks its button
		/// for null.
		/// </summary>
		internal override bool CanOpenReportsManager {
			get {
				return base.CanOpenReportsManager;
			}
			set {
				base.CanOpenReportsManager = value;
				m_openReportsManagerShortcutButton.Enabled = value;
			}
		}

		internal override bool CanOpenRecurrentTaskWindow {
			get {
				return base.CanOpenRecurrentTaskWindow;
			}
			set {
				base.CanOpenRecurrentTaskWindow = value;
				if (m_openRecurrentTasksWindowShortcutButton != null)
					m_openRecurrentTasksWindowShortcutButton.Enabled = value;
			}
		}
		internal override bool CanOpenSearchesManager {
			get {
				return base.CanOpenSearchesManager;
			}
			set {
				base.CanOpenSearchesManager = value;
				m_openQuickSearchShortcutButton.Enabled =
					m_openSearchesManagerShortcutButton.Enabled = value;
			}
		}

		internal override bool CanOpenTypesManager {
			get {
				return base.CanOpenTypesManager;
			}
			set {
				base.CanOpenTypesManager = value;
				m_openTemplatesManagerShortcutButton.Enabled = value;
			}
		}

		#endregion properties

		#region New Managed Events
		/// <summary>
		/// Each handler passes the new ListIndex so FilterChanged can save it under that filter's
		/// key; any exception from filtering or saving goes to HandleUIException and is not thrown
		/// back into Outlook.
		/// </summary>
		private void m_selectDocumentRelatedToMeComboBox_Change(CommandBarComboBox Ctrl)
		{
			try
			{
				FilterChanged(FilterEnum.RelatedToMe, m_selectDocumentRelatedToMeComboBox.ListIndex);
			}
			catch (Exception e)
			{
				HandleUIException(e);
			}
		}

		private void m_selectDocumentStatusComboBox_Change(CommandBarComboBox Ctrl)
		{
			try
			{
				FilterChanged(FilterEnum.Status, m_selectDocumentStatusComboBox.ListIndex);
			}
			catch (Exception e)
			{
				HandleUIException(e);
			}
		}

		private void m_selectionDocumentTypeComboBox_Change(CommandBarComboBox Ctrl)
		{
			try
			{
				FilterChanged(FilterEnum.DocType, m_selectDocumentTypeComboBox.ListIndex);
			}
			catch (Exception e)
			{
				HandleUIException(e);
			}
		}


		#endregion New Managed Events
	}
}
