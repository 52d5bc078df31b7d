/*
 * Client update steps: fetch update info, ask whether to apply a pending update, and report the
 * outcome together with an exception.
 */
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Common.AutoUpdate;
using System;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.ClientUpdate
{
	[WellKnownClientType("clientupdatehandler.rem")]
	public interface IClientUpdateHandler
	{
		ClientUpdateInfo GetClientUpdateInfo();

		bool PromtForPendingUpdate(ClientUpdateInfo info);

		void ReportClientUpdateResult(ClientUpdateInfo info, Exception ex);
	}
}
