/*
 * Remote update notifier. It polls per principal and polling type, checks for a chunk of updates,
 * and receives updated data through its two events. It is told which items were applied and can
 * sync silently from a list of polling details.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Client.Common.IPC.Updates;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Polling
{
	[WellKnownClientType("updatesNotifier.rem")]
	public interface IUpdateNotifier
	{
		event EventHandler<EventArgs<DataSet>> UpdatesAvailable;
		event EventHandler<EventArgs<ChunkUpdate>> ItemsUpdated;

		void GetUpdates(UpdateDetails itemsToUpdate);

		void DoPolling(long principalID, PollingTypeEnum pType);

		ChunkUpdate CheckForUpdates();

		void UpdatesExecuted(List<UserData<long>> updatedItems);

		void SilentServerSync(List<PollingDetails> pollingDetailsList);
	}
}
