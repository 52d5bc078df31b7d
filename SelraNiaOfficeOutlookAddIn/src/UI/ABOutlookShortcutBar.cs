/*
 * Creates and drives a command bar named "SelraNia" on an Outlook explorer, holding item actions
 * such as create, delete, close, archive and print. CreateShortcutBar finds or adds the bar and
 * then its sub-items. The bar starts hidden and is shown through Visible. Most Can... properties
 * map straight to one button's Enabled state, and the overrides also store the flag in the
 * OutlookGUIControl base. ControlsOnGUI recovers from a stale bar reference by looking the bar up
 * by name and rebuilding it when none is found.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SelraNia.Office.OutlookAddIn.Managers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.UI
{
	/// <summary>
	/// Creates and controls an SelraNia toolbar in an Outlook Explorer window
	/// </summary>
	internal partial class ABOutlookShortcutBar : OutlookGUIControl
	{
		/// <summary>
		/// Visible, EnableAllButtons and the Can... properties use _commandBar and the buttons
		/// without null checks, so they must only run after CreateShortcutBar.
		/// </summary>
		private CommandBar _commandBar;
		private CommandBarButton _btnCreateTask;
		private CommandBarButton _btnCreateDoc;
		private CommandBarButton _btnDelete;
		private CommandBarButton _btnClose;
		private CommandBarButton _btnArchive;
		private CommandBarButton _btnReject;
		private CommandBarButton _btnReopen;
		private CommandBarButton _btnCancel;
		private CommandBarButton _btnFreeze;
		private CommandBarButton _btnForward;
		private CommandBarButton _btnDuplicate;
		private CommandBarButton _btnPrint;
		private CommandBarButton _btnRefresh;
		private CommandBarButton _btnAccept;
		private CommandBarButton _btnRespond;
		private CommandBarButton _btnMailItemDataSet;

		/// <summary>
		/// Path of EnableTracing.txt in a SelraNia folder under the user's roaming application
		/// data, computed once when the type initializes.
		/// </summary>
		private static readonly string m_enableTraceFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SelraNia\EnableTracing.txt");

		internal ABOutlookShortcutBar(OutlookExplorer explorer)
			: base(explorer)
		{
		}

		/// <summary>
		/// One flag controls both the create-task button and the item-type popup.
		/// </summary>
		internal override bool CanCreateNew
		{
			set
			{
				base.CanCreateNew = value; _btnCreateTask.Enabled = value;
				_popItemTypes.Enabled = value;
			}
		}

		/// <summary>
		/// Same pairing for documents: one flag controls the create-document button and the
		/// document-type popup.
		/// </summary>
		internal override bool CanCreateNewAD
		{
			set
			{
				base.CanCreateNewAD = value; _btnCreateDoc.Enabled = value;
				_popDocTypes.Enabled = value;
			}
		}

		internal override bool CanTypesDropDown
		{
			set
			{
				base.CanTypesDropDown = value; _popItemTypes.Enabled = value;
			}
		}

		internal override bool CanRefresh
		{
			get { return base.CanRefresh; }
			set
			{ base.CanRefresh = value; _btnRefresh.Enabled = value; }
		}

		/// <summary>
		/// These properties have no base flag; they read and write the button's Enabled directly,
		/// so each getter reflects the current UI state.
		/// </summary>
		internal bool CanDelete
		{ get { return _btnDelete.Enabled; } set { _btnDelete.Enabled = value; } }
		internal bool CanClose
		{ get { return _btnClose.Enabled; } set { _btnClose.Enabled = value; } }
		internal bool CanArchive
		{ get { return _btnArchive.Enabled; } set { _btnArchive.Enabled = value; } }
		internal bool CanReject
		{ get { return _btnReject.Enabled; } set { _btnReject.Enabled = value; } }
		internal bool CanReopen
		{ get { return _btnReopen.Enabled; } set { _btnReopen.Enabled = value; } }
		internal bool CanCancel
		{ get { return _btnCancel.Enabled; } set { _btnCancel.Enabled = value; } }
		internal bool CanFreeze
		{ get { return _btnFreeze.Enabled; } set { _btnFreeze.Enabled = value; } }
		internal bool CanForward
		{ get { return _btnForward.Enabled; } set { _btnForward.Enabled = value; } }
		internal bool CanPrint
		{ get { return _btnPrint.Enabled; } set { _btnPrint.Enabled = value; } }
		internal bool CanDuplicate
		{ get { return _btnDuplicate.Enabled; } set { _btnDuplicate.Enabled = value; } }
		internal bool CanImOnIt
		{ get { return _btnAccept.Enabled; } set { _btnAccept.Enabled = value; } }
		internal bool CanResponse
		{ get { return _btnRespond.Enabled; } set { _btnRespond.Enabled = value; } }

		internal override bool Visible
		{
			get { return _commandBar.Visible; }
			set { _commandBar.Visible = value; }
		}

		/// <summary>
		/// Sets every button named in the chain to one value, while the create and refresh buttons
		/// keep their state.
		/// </summary>
		internal override bool EnableButtons
		{
			set
			{
				CanDelete = CanClose = CanArchive = CanReject = CanReopen = CanFreeze = CanForward = CanPrint = CanDuplicate = CanImOnIt =
					CanResponse = CanPrint = value;
			}
		}

		/// <summary>
		/// Unlike EnableButtons, this reaches every control on the bar, walking the 1-based Office
		/// collection from 1 to Count.
		/// </summary>
		internal override bool EnableAllButtons
		{
			set
			{
				CommandBarControls controls = _commandBar.Controls;
				int count = controls.Count;
				
				for (int index = 1; index <= count; index++)
				{
					controls[index].Enabled = value;
				}
			}
		}

		internal override CommandBarControls ControlsOnGUI
		{
			get
			{
				// A stale COM reference throws here. The catch looks the bar up by name, and if
				// none exists it rebuilds the bar and its sub-items before returning the controls.
				try
				{
					return _commandBar.Controls;
				}
				catch
				{
					SelraNia.Common.Logging.Log.ClientLog.Debug("Error getting ABShortcutBar controls. #1 try");
					_commandBar = GetShortcutBarByName("SelraNia");
					if (_commandBar == null)
					{
						SelraNia.Common.Logging.Log.ClientLog.Debug("Error getting ABShortcutBar controls. #2 try");
						CreateShortcutBar();
					}
					return _commandBar.Controls;
				}
			}
		}

		internal CommandBarPopup TemplateSelectionPopupActionItem { get { return _popItemTypes; } }
		internal CommandBarPopup TemplateSelectionPopupDocument { get { return _popDocTypes; } }

		internal void CreateShortcutBar()
		{
			createABShortcutBar();
			createABShortcutBarSubItems();
		}

		/// <summary>
		/// Reuses a bar named "SelraNia" if one exists. A new bar is added at the top and is
		/// temporary. It starts hidden in both cases, so callers must set Visible.
		/// </summary>
		private void createABShortcutBar()
		{
			if (_commandBar != null)
			{
				return;
			}
			_commandBar = GetShortcutBarByName("SelraNia");
			if (_commandBar == null)
			{
				// Arguments: bar name, top position, not a menu bar, and temporary, so Office
				// removes the bar when Outlook closes.
				_commandBar = _explorer.OLExplorer.CommandBars.Add("SelraNia", MsoBarPosition.msoBarTop, false, true);
			}
			_commandBar.Visible = false;
		}

		/// <summary>
		/// Deletes the bar from the explorer's command bars.
		/// </summary>
		internal void DisableAddIn()
		{
			_commandBar.Delete();
		}

		protected override void ReleaseUnmanagedResources()
		{
			// Only the COM wrapper is released here; the bar itself stays in Outlook's command
			// bars, and removing it is left to DisableAddIn.
			FinalReleaseComObject(_commandBar);
			base.ReleaseUnmanagedResources();
		}
	}
}
