using System.Collections.Generic;
using SelraNia.Common.Logging;
using Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.Managers
{
	/// <summary>
	/// The Outlook side of OutlookExplorerManager: it follows Outlook's explorers collection, so every
	/// explorer open at startup and every explorer opened later gets its OutlookExplorer wrapper.
	/// </summary>
	internal partial class OutlookExplorerManager
	{
		#region Constructor

		internal OutlookExplorerManager()
		{
			_am = AddInManager.Instance;
			m_explorerUIList = new List<OutlookExplorer>();
			m_templates = new Dictionary<long, Dictionary<long, string>>();

			m_explorers = _am.OutlookApplication.Explorers;
			m_explorers.NewExplorer += OnNewExplorer;

			// Explorers already open when the add-in starts raise no NewExplorer event.
			foreach (Explorer explorer in m_explorers)
			{
				OnNewExplorer(explorer);
			}

			Log.ClientLog.Debug(string.Format("Outlook explorer manager attached to {0} explorer(s).", m_explorerUIList.Count));
		}

		#endregion

		#region UnmanagedResourceHandler Implementation

		/// <summary>
		/// Stops following new explorers and releases the Outlook objects this manager holds.
		/// </summary>
		protected override void ReleaseUnmanagedResources()
		{
			if (m_explorers != null)
			{
				m_explorers.NewExplorer -= OnNewExplorer;
			}

			FinalReleaseComObject(m_CachedOutlookStandartCommandBar);
			if (m_explorers != null && System.Runtime.InteropServices.Marshal.IsComObject(m_explorers)) FinalReleaseComObject(m_explorers);
		}

		#endregion
	}
}
