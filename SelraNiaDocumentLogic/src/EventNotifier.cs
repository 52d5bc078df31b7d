/*
 * Implements INotifier by storing a session-ending flag, settable two ways, and never reporting
 * readiness for updates.
 */
using SelraNia.Client.Common.IPC;

namespace SelraNia.Document.Logic
{
	class EventNotifier : INotifier
	{
		private bool sessionEnding;

		public bool SessionEnding 
		{ 
			get { return sessionEnding; }
			set { sessionEnding = value; }
		}

		public bool ReadyForUpdates
		{
			get { return false; }
		}

		/// <summary>
		/// Writes the same field as the SessionEnding setter.
		/// </summary>
		public void SetSessionEnding(bool value)
		{
			sessionEnding = value;
		}
	}
}
