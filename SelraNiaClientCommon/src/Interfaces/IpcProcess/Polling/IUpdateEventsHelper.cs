/*
 * Exposes the two update events: whole data sets of updates and chunked item updates.
 */
using System;
using System.Data;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Polling
{
	public interface IUpdateEventsHelper
	{
		event EventHandler<EventArgs<DataSet>> UpdatesAvailable;
		event EventHandler<EventArgs<ChunkUpdate>> ItemsUpdated;
	}
}
