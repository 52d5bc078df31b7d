/*
 * Builds and drives a popup captioned "Action&Base" on the Outlook explorer's active menu bar. It
 * keeps that popup's buttons in step with permission flags held by the OutlookGUIControl base.
 * CreateMenu first finds or adds the popup, then fills it with sub-items. ControlsOnGUI gets the
 * popup again when the cached COM reference throws. Permission setters store the flag in the base
 * before touching the matching button, and only touch it if the button field is set. The
 * single-button enable helpers do nothing once disposing has begun, and they re-run themselves on
 * the UI thread through AddInManager when called from another thread.
 */
using System;
using SelraNia.Common.Logging;
using SelraNia.Office.OutlookAddIn.Managers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.UI
{
	/// <summary>
	/// Creates and controls an Outlook GUI command bar (toolbar) control for Outlook 2003
	/// The Control is the Selrania Toolbar itself
	/// </summary>
	internal partial class ABOutlookMenu : OutlookGUIControl
	{
		/// <summary>
		/// The popup found or added by createABMenu. Visible and EnableAllButtons use it without a
		/// null check, so the popup must exist before they run.
		/// </summary>
		private CommandBarPopup _menu;
		/// <summary>
		/// The button fields start out null, which is why each permission setter below checks its
		/// button before use.
		/// </summary>
		private CommandBarButton _btnOpenTypeWindow;
		private CommandBarButton _btnOpenSearchWindow;
		private CommandBarButton _btnOpenQuickSearchWindow;
		private CommandBarButton _btnOpenReportWindow;
		private CommandBarButton _btnRecurrentTasksWindow;
		private CommandBarButton _btnOpenUserSettings;
		private CommandBarButton _btnRefreshSchedules;
		private CommandBarButton _btnHelp;
		private CommandBarButton _btnAbout;
		private CommandBarButton _btnRefreshStorage;

		internal override CommandBarControls ControlsOnGUI
		{
			get
			{
				// A cached COM reference can throw once Outlook has dropped the menu. The catch
				// looks the popup up again by caption and adds a new one only when none is found.
				try
				{
					return _menu.Controls;
				}
				catch
				{
					Log.ClientLog.Debug("Error getting ABMenu controls. #1 try");
					_menu = getABMenu();
					if (_menu == null)
					{
						Log.ClientLog.Debug("Error getting ABMenu controls. #2 try");
						createABMenu();
					}

					return _menu.Controls;
				}
			}
		}

		internal override bool Visible
		{
			get { return _menu.Visible; }
			set { _menu.Visible = value; }
		}

		internal override bool EnableAllButtons
		{
			set
			{
				// Applies value to each control that sits directly in the popup; items inside
				// nested popups are not visited.
				CommandBarControls controls = _menu.Controls;
				int count = controls.Count;

				// Office command bar collections are 1-based, so the loop runs from 1 to Count
				// inclusive; with 8 controls it visits indexes 1 through 8.
				for (int index = 1; index <= count; index++)
				{
					controls[index].Enabled = value;
				}
				if (_btnAbout != null)   // about and help remains enabled all time
				{
					_btnAbout.Enabled = true;
				}

				if (_btnHelp != null)
				{
					_btnHelp.Enabled = true;
				}
			}
		}

		internal override bool CanTypesDropDown
		{
			set
			{
				// The flag is stored in the base first, so it is kept even while the item-type
				// popup has not been built.
				base.CanTypesDropDown = value;
				if (_popItemTypeMenu != null)
				{
					_popItemTypeMenu.Enabled = value;		
				}
					
			}
		}

		internal override bool CanDocTypesDropDown
		{
			set
			{
				// This sets the base document-type flag, kept separate from CanTypesDropDown.
				base.CanDocTypesDropDown = value;

				if (_popDocTypeMenu != null)
				{
					_popDocTypeMenu.Enabled = value;
				}
					
			}
		}

		internal override bool CanOpenHelp
		{
			get { return base.CanOpenHelp; }
			set
			{
				base.CanOpenHelp = value;
				if (_btnHelp != null)
				{
					_btnHelp.Enabled = value;
				}
			}
		}

		internal override bool CanOpenAbout
		{
			get { return base.CanOpenAbout; }
			set
			{
				base.CanOpenAbout = value;
				if (_btnAbout != null)
				{
					_btnAbout.Enabled = value;
				}
			}
		}

		internal override bool CanOpenReportsManager
		{
			get { return base.CanOpenReportsManager; }
			set
			{
				base.CanOpenReportsManager = value;
				if (_btnOpenReportWindow != null)
				{
					_btnOpenReportWindow.Enabled = value;
				}
			}
		}

		internal override bool CanOpenSearchesManager
		{
			get { return base.CanOpenSearchesManager; }
			set
			{
				base.CanOpenSearchesManager = value;
				if (_btnOpenQuickSearchWindow != null)
				{
					// One flag drives both search buttons: the chained assignment sets the search
					// button and then the quick search button.
					_btnOpenQuickSearchWindow.Enabled = _btnOpenSearchWindow.Enabled = value;
				}
			}
		}

		internal override bool CanOpenTypesManager
		{
			get { return base.CanOpenTypesManager; }
			set
			{
				base.CanOpenTypesManager = value;
				if (_btnOpenTypeWindow != null)
				{
					_btnOpenTypeWindow.Enabled = value;
				}
			}
		}

		/// <summary>
		/// Only forwards to the base; none of this class's button fields is a create button.
		/// </summary>
		internal override bool CanCreateNew { set { base.CanCreateNew = value; } }
		/// <summary>
		/// Exposes the item-type and document-type template popups to other classes.
		/// </summary>
		internal CommandBarPopup TemplateSelectionPopupActionItem { get { return _popItemTypes; } }
		internal CommandBarPopup TemplateSelectionPopupDocument { get { return _popDocTypes; } }

		internal ABOutlookMenu(OutlookExplorer explorer)
			: base(explorer)
		{

		}

		/// <summary>
		/// Creates or reuses the popup first, then adds its sub-items to it.
		/// </summary>
		internal void CreateMenu()
		{
			createABMenu();
			CreateABMenuSubItems();
		}

		private void createABMenu()
		{
			// Returning early when a popup is cached means repeated calls never add a second one.
			// A popup with the same caption already on the menu bar is reused through getABMenu
			// before anything is added.
			if (_menu != null)
			{
				return;
			}
			_menu = getABMenu();
			if (_menu == null)
			{
				CommandBar menuBar;
				try
				{
					menuBar = _explorer.OLExplorer.CommandBars.ActiveMenuBar;
				}
				catch (System.Exception exc)
				{
					if (AddInManager.IsComRelatedException(exc))
					{
						Log.ClientLog.Error("Error (COMException) occured on 'createABMenu'", exc);
						AddInManager.Instance.IncreaseComExceptionCounter();
					}
					_explorer.OLExplorer.Activate();
					menuBar = AddInManager.Instance.OutlookApplication.ActiveExplorer().CommandBars.ActiveMenuBar;
					
				}
				if (menuBar == null)
				{
					return;
				}
				// Inserts the popup as a temporary control before the fifth control of the menu
				// bar. The ampersand marks the accelerator key, and getABMenu matches this exact
				// caption.
				_menu = (CommandBarPopup)menuBar.Controls.Add(MsoControlType.msoControlPopup, 
						Type.Missing, Type.Missing, 5, true);
				_menu.Caption = "Action&Base";
			}
		}

		/// <summary>
		/// Finds the popup by caption on this explorer's active menu bar, falling back to Outlook's
		/// active explorer after activating this one. Unlike createABMenu, a failure in the
		/// fallback is swallowed and null is returned.
		/// </summary>
		private CommandBarPopup getABMenu()
		{
			CommandBar menubar = null;
			try
			{
				menubar = _explorer.OLExplorer.CommandBars.ActiveMenuBar;
			}
			catch
			{
				try
				{
					_explorer.OLExplorer.Activate();
					menubar = AddInManager.Instance.OutlookApplication.ActiveExplorer().CommandBars.ActiveMenuBar;
				}
				catch (System.Exception exc)
				{
					if (AddInManager.IsComRelatedException(exc))
					{
						AddInManager.Instance.IncreaseComExceptionCounter();
						Log.ClientLog.Error("Error (COMException) occured on 'getABMenu'", exc);
					}
				}
				
			}
			if (menubar != null)
			{
				// Only popups are compared, because other control types fail the as-cast. The
				// first popup with a matching caption is returned.
				foreach (object control in menubar.Controls)
				{
					CommandBarPopup parentCommand = control as CommandBarPopup;
					if (parentCommand != null && parentCommand.Caption == "Action&Base")
					{
						return parentCommand;
					}
				}
			}

			return null;
		}


		/// <summary>
		/// On the main thread the button is enabled only if enable is true and the folder manager
		/// has finished loading; enable=true while loading is still running leaves it disabled.
		/// From any other thread the call re-queues itself on the UI thread with the same argument.
		/// </summary>
		internal void EnableRefreshStorageButton(bool enable)
		{
			if (m_disposing)
			{
				return;
			}
			if (AddInManager.IsMainThread())
			{
				if (_btnRefreshStorage != null)
				{
					_btnRefreshStorage.Enabled = enable && AddInManager.Instance.OutlookFolderManager.LoadingComplete;
				}
			}
			else
			{
				object[] args = {enable};
				AddInManager.Instance.RunInUIThread(new BoolArgumentDelegate(EnableRefreshStorageButton), args);
			}
		}

		/// <summary>
		/// Follows the same rules as EnableRefreshStorageButton, applied to the refresh schedules
		/// button.
		/// </summary>
		internal void EnableRefreshSchedulesButton(bool enable)
		{
			if (m_disposing)
			{
				return;
			}
			if (AddInManager.IsMainThread())
			{
				if (_btnRefreshSchedules != null)
				{

					_btnRefreshSchedules.Enabled = enable && AddInManager.Instance.OutlookFolderManager.LoadingComplete;
				}
			}
			else
			{
				object[] args = {enable};
				AddInManager.Instance.RunInUIThread(new BoolArgumentDelegate(EnableRefreshSchedulesButton), args);
			}
		}

		internal void EnableUserSettingsButton(bool enable)
		{
			SafeEnableButton(_btnOpenUserSettings, enable);
		}

		internal void EnableOpenRecurrentTasksButton(bool enable)
		{
			SafeEnableButton(_btnRecurrentTasksWindow, enable);
		}

		/// <summary>
		/// Ignores null buttons and calls made during disposal. Off the main thread it re-invokes
		/// itself on the UI thread with the same button and flag.
		/// </summary>
		internal void SafeEnableButton(CommandBarButton btn, bool enable)
		{
			if (btn == null)
			{
				return;
			}

			if (m_disposing)
			{
				return;
			}

			if (AddInManager.IsMainThread())
			{
				if (_btnOpenUserSettings != null)
				{
					btn.Enabled = enable;
				}
			}
			else
			{
				object[] args = {btn, enable};
				AddInManager.Instance.RunInUIThread(new CommandButtonEnableDelegate(SafeEnableButton), args);
			}
		}

		/// <summary>
		/// Deletes the popup on the UI thread, marshalling there when called from elsewhere; does
		/// nothing during disposal.
		/// </summary>
		internal void DisableAddIn()
		{
			if (m_disposing)
			{
				return;
			}

			if (AddInManager.IsMainThread())
			{
				_menu.Delete(true);
			}
			else
			{
				AddInManager.Instance.RunInUIThread(new System.Windows.Forms.MethodInvoker(DisableAddIn), new object[0]);
			}
		}

		protected override void ReleaseUnmanagedResources()
		{
			// Delete must come before FinalReleaseComObject, because the wrapper cannot be used
			// once it has been released.
			_menu.Delete(true);
			FinalReleaseComObject(_menu);

			base.ReleaseUnmanagedResources();
		}

		/// <summary>
		/// Delegate shapes that let the enable methods re-invoke themselves through RunInUIThread.
		/// </summary>
		private delegate void BoolArgumentDelegate(bool arg);

		private delegate void CommandButtonEnableDelegate(CommandBarButton btn, bool enable);
	}
}
