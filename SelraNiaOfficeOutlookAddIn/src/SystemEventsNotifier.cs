/*
 * Implements INotifier with two flags: SessionEnding is a plain auto-property, while
 * ReadyForUpdates logs only when its value actually changes, once for each transition in either
 * direction.
 */
using SelraNia.Client.Common.IPC;
using SelraNia.Common.Logging;

namespace SelraNia.Office.OutlookAddIn
{
	internal class SystemEventsNotifier : INotifier
	{
		private bool _readyForUpdates;

		public bool SessionEnding { get; set; }

		public bool ReadyForUpdates
		{
			get { return _readyForUpdates; }
			set
			{
				if (value == _readyForUpdates)
				{
					return;
				}

				if (value && !_readyForUpdates)
				{
					Log.ClientLog.Info("Ready for updates");
				}
				else if (!value && _readyForUpdates)
				{
					Log.ClientLog.Info("Updates Suspended");
				}

				_readyForUpdates = value;
			}
		}
	}
}
