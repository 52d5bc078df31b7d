using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Threading;
using SelraNia.Client.API;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Unmanaged;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Resources;
using SelraNia.Client.UI;
using SelraNia.Common;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Shared.Resources;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Exception = System.Exception;
using MessageBox = System.Windows.Forms.MessageBox;
using ThreadState = System.Threading.ThreadState;

namespace SelraNia.Office.OutlookAddIn.Managers
{
	#region OutlookExplorerManager
	/// <summary>
	/// OutlookExplorerManager
	/// This class will handle all Outlook explorer's and thier relative ribbon UI elements.
	/// </summary>
	internal partial class OutlookExplorerManager : UnmanagedResourceHandler
	{
		#region Data Members

		readonly AddInManager _am;
		Explorers m_explorers;
		// Toolbar buttons.
		Microsoft.Office.Core.CommandBar m_CachedOutlookStandartCommandBar;

		/// <summary>
		/// In order to have multiple UI explorers,
		/// We use a list to deal with multiple explorer UI elements.
		/// This list will contain our wrapper classes
		/// The explorers object will have the list of actual explorers.
		/// </summary>
		List<OutlookExplorer> m_explorerUIList;

		/// <summary>
		/// This is a static dictionary of all available templates - with keys
		/// of userID and template ID. This makes it easy to populate the Docs menu.
		/// </summary>
		Dictionary<long, Dictionary<long, string>> m_templates;

		private static int m_explorerCount;

		#endregion

		#region OutlookExplorerManager Code

		[Obsolete]
		public void DetachExplorers()
		{
		}

		/// <summary>
		/// OnNewExplorer
		/// This will be called when a new explorer will be opened by the Outlook system
		/// </summary>
		/// <param name="explorer"></param>
		void OnNewExplorer(Explorer explorer)
		{
			// The count is static, so it is shared by every manager instance and is not reduced by
			// Remove.
			ExplorerCount++;
			Log.ClientLog.Debug(string.Format("On Explorer Open. ExplorerCount={0}", ExplorerCount));

			// Create new UI explorer object
			m_explorerUIList.Add(new OutlookExplorer(explorer, this));

			// The first window created before any others is left as constructed; only windows
			// opened while another already exists get the user settings button enabled here.
			if (m_explorerUIList.Count > 1)
			{
				// Since the user settings button is disabled only when the are 2 or more explorers open
				// We neen to enable the user settings button on explorers created afterwards.
				m_explorerUIList[m_explorerUIList.Count - 1].EnableUserSettingsButton(true);
			}
		}

		/// <summary>
		/// Remove
		/// This will be called when a UI explorer will be closed -
		/// we will free resources allocated here.
		/// </summary>
		/// <param name="outlookExplorer"></param>
		internal void Remove(OutlookExplorer outlookExplorer)
		{
			// Called from the window's own close handling; a window not in the list is ignored by
			// List.Remove.
			m_explorerUIList.Remove(outlookExplorer);
		}

		internal long GetCurrentUserID
		{
			[DebuggerNonUserCode]
			get
			{
				// Reads the user from the first window only; throws ArgumentOutOfRangeException
				// when no window is open.
				return m_explorerUIList[0].CurrentSelraNiaUserID;
			}
		}

		#endregion

		#region Properties

		internal static int ExplorerCount
		{
			get { return m_explorerCount; }
			set { m_explorerCount = value; }
		}

		public OutlookExplorer FirstExplorer
		{
			// Throws ArgumentOutOfRangeException when no window is open.
			get { return m_explorerUIList[0]; }
		}

		#endregion

		#region Templates Management

		/// <summary>
		/// RemoveTemplateFromExplorers
		/// This is called by the thread that waits for changes in teh remote DB catalog,
		/// this is the function that will call explorers to remove templates that were deleted 
		/// by the remote DB catalog.
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="templateID"></param>
		internal void RemoveTemplateFromExplorers(long userID, long templateID)
		{
			// First remove it internally
			if (m_templates.ContainsKey(userID))
				m_templates[userID].Remove(templateID);

			// Now go through the explorers and remove it from the buttons
			foreach (var explorerUIItem in m_explorerUIList)
			{
				// Every window rebuilds its menu for the user, not just the one showing the
				// deleted template.
				Log.ClientLog.Debug("RemoveTemplateFromExplorers");
				explorerUIItem.RepopulateTemplateSelectionListForCurrentMailBox(userID);
			}
		}

		internal void RepopulateTemplateSelectionListForCurrentMailBox(long userID)
		{
			foreach (var explorerUIItem in m_explorerUIList)
			{
				Log.ClientLog.Debug("RepopulateTemplateSelectionListForCurrentMailBox");
				explorerUIItem.RepopulateTemplateSelectionListForCurrentMailBox(userID);
			}
		}

		/// <summary>
		/// NewTemplateAdded
		///  Add a item to all explorers
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="templateID"></param>
		/// <param name="templateName"></param>
		internal void NewTemplateAdded(long userID, long templateID, string templateName)
		{
			foreach (var item in m_explorerUIList)
			{
				// Each template gets one entry per document pass, so both calls must stay paired
				// with the matching pair in UpdateTemplateName.
				item.AddTemplateEntry(userID, templateID, templateName, DocTypeEnum.Task);
				item.AddTemplateEntry(userID, templateID, templateName, DocTypeEnum.Meeting);
			}

			// Add to static collection of templates.
			if (!m_templates.ContainsKey(userID))
				m_templates.Add(userID, new Dictionary<long, string>());

			// A template ID already present for this user is overwritten with the new name instead
			// of added again, so Dictionary.Add never throws on a repeat.
			if (m_templates[userID].ContainsKey(templateID))
				m_templates[userID][templateID] = templateName;
			else
				m_templates[userID].Add(templateID, templateName);
		}

		/// <summary>
		/// UpdateTemplateName
		///		Information has been pulled into a map, the 
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="templateID"></param>
		/// <param name="templateName"></param>
		internal void UpdateTemplateName(long userID, long templateID, string templateName)
		{
			foreach (var item in m_explorerUIList)
			{
				item.UpdateTemplateName(userID, templateID, templateName, DocTypeEnum.Task);
				item.UpdateTemplateName(userID, templateID, templateName, DocTypeEnum.Meeting);
			}

			// An unknown user or template falls back to NewTemplateAdded, which adds both menu
			// entries to every window a second time after the rename calls above.
			if (!m_templates.ContainsKey(userID) ||
				!m_templates[userID].ContainsKey(templateID))
			{
				NewTemplateAdded(userID, templateID, templateName);
			}
			else
			{
				m_templates[userID][templateID] = templateName;
			}
		}

		/// <summary>
		/// GetTemplatesNamesAndIDs
		/// </summary>
		/// <param name="userID"></param>
		/// <returns></returns>
		internal SortedList<string, long> GetTemplatesNamesAndIDs(long userID)
		{
			var retVal = new SortedList<string, long>();
			// Returns an empty list when no templates were ever stored for this user, rather than
			// null.
			if (m_templates != null && m_templates.ContainsKey(userID))
			{
				foreach (var template in m_templates[userID])
				{
					// Names become the keys of a SortedList, so the result is ordered by name; when two
					// templates share a name for one user, only the first one met is listed.
					if (!retVal.ContainsKey(template.Value))
						retVal.Add(template.Value, template.Key);
				}
			}
			return retVal;
		}

		internal string GetTemplateName(long userID, long templateID)
		{
			if (m_templates.ContainsKey(userID) && m_templates[userID].ContainsKey(templateID))
				return m_templates[userID][templateID];
			// Fallback text when the user or template is unknown; callers always get a non-null
			// string.
			return "No Type";
		}

		#endregion

		#region Refresh button

		/// <summary>
		/// EnableRefreshButton
		/// </summary>
		/// <param name="enable"></param>
		internal void EnableRefreshButton(bool enable)
		{
			foreach (var item in m_explorerUIList)
				item.EnableRefreshButton(enable);
		}

		/// <summary>
		/// EnableRefreshSchedulesButton
		/// The schedules button is a button that is enabled only for users that have
		/// subscription RIGHTS
		/// </summary>
		/// <param name="enable"></param>
		internal void EnableRefreshSchedulesButton(bool enable)
		{
			foreach (var item in m_explorerUIList)
				item.EnableRefreshSchedulesButton(enable);
		}

		#endregion

		#region User Settings

		/// <summary>
		/// EnableUserSettings
		/// activity that is tied to UI button.
		/// </summary>
		/// <param name="enable"></param>
		internal void EnableUserSettings(bool enable)
		{
			foreach (var item in m_explorerUIList)
				item.EnableUserSettingsButton(enable);
		}

		/// <summary>
		/// SynchronizeTemplates
		/// </summary>
		internal void SynchronizeTemplates(long userID)
		{
			ABClientAPI.TemplateManager.SynchronizeFavoriteTemplates(userID);
		}

		#endregion

		#region Other

		/// <summary>
		/// EnsureABAPILoaded
		///		Regular login
		/// </summary>
		internal void EnsureABAPILoaded()
		{
			// The splash screen is shown before the check, so it can appear even when the API is
			// already loaded.
			if (AddInManager.Instance.ShouldDisplaySplashScreen)
				AddInManager.Instance.ShowSplashScreen();

			// No context yet ?
			if (!AddInManager.Instance.IsABAPILoaded)
			{
				// create the context...we are about to interact with SelraNia
				ABClientAPI.LoadABAPI();

				// register outlook events, etc... 
				_am.MailItemsManager.RegisterEvents();

				// HostStorage being null marks the first load, so the host storage, folders and
				// the settings and refresh buttons are set up once only.
				if (AddInManager.Instance.ClientAPI.HostStorage == null)
				{
					// HostStorage and HostFolders must be set before buttons that reach the client
					// API through them are enabled.
					AddInManager.Instance.ClientAPI.HostStorage = _am.MailItemsManager;

					AddInManager.Instance.ClientAPI.HostFolders = _am.OutlookFolderManager;

					// put the synchronize method in the manager so we can call it from outlook explorers
					EnableUserSettings(true);

					// first time, enable past os operation
					EnableRefreshButton(true);
				}


				// Certificate revocation
				if (AddInManager.Instance.Proxy.ABSettings.System.SafeCertificateRevocation)
				{
					// Only switched off when the server settings ask for it; otherwise the
					// existing value stays.
					OutlookStartupHelper.CertificateRevocation = false;
				}//else default is true, we don't need to change anything
			}
		}

		public void ToggleUserRoleCommands()
		{
			foreach (var item in m_explorerUIList)
			{
				item.ToggleCommandsVsUserRole();
			}
		}

		/// <summary>
		/// FindExplorer
		/// </summary>
		/// <param name="explorer"></param>
		/// <returns></returns>
		public OutlookExplorer FindByCoreObject(Explorer explorer)
		{
			foreach (var item in m_explorerUIList)
			{
				// Windows are matched by Equals on the Outlook COM object; returns null when no
				// wrapper holds it.
				if (item.OLExplorer.Equals(explorer))
					return item;
			}
			return null;
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Dispose
		/// </summary>
		public override void Dispose()
		{
			if (m_explorerUIList != null)
			{
				// Windows already disposed through their own close path are skipped so each is
				// disposed only once.
				foreach (var item in m_explorerUIList)
				{
					// Not disposed
					if (!item.IsDisposed)
					{
						item.Dispose();
					}
				}
			}

			// The base handler is released after all windows, so windows still using it are gone
			// first.
			base.Dispose();
		}

		#endregion

		#region IConnectionStatus Members

		/// <summary>
		/// RefreshConnectionStatus() - to find out the connection status of the Addin
		/// </summary>
		internal void RefreshConnectionStatus(ConnectionStatusAndError connectionStatusAndError)
		{
			foreach (var item in m_explorerUIList)
			{
				item.RefreshConnectionStatus(connectionStatusAndError);
			}
		}

		#endregion

	}

	#endregion
}
