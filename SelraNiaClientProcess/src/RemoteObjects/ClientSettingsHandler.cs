/*
 * Serves client settings to remote callers. The ClientSettings property returns the shared
 * ABSettings instance, while code inside the process can download settings for an account from the
 * server and store a settings object under a lock.
 */
using System;

using SelraNia.Client.Common.Interfaces.IpcProcess.ClientSettings;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Common.ABSettings;

using SelraNia.Client.Process.Services;

using SelraNia.Common.Types;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.RemoteObjects
{
    public class ClientSettingsHandler : BaseHandler, IClientSettingsHandler
    {
        private ABSettings _settings;
        private object locker = new object();

        #region Internal methods

        internal void SetSettings(ABSettings settings)
        {
            lock (locker)
            {
                _settings = settings;
            }
        }

        internal ClientSettingsDetails GetClientSettings(long accountID, string settingsHash)
        {
            // The caller gets this freshly built, empty details object if the download throws. The
            // failure is logged and swallowed, so no exception reaches the caller.
            ClientSettingsDetails cs = new ClientSettingsDetails();
            try
            {
                SetCurrentCulture();
                cs = ConsumingService.GetClientSettings(accountID, settingsHash);
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("Failed to download 'ABSettings from server'", exc);
            }
            return cs;
        }

        #endregion

        #region IClientSettingsHandler members

        public ABSettings ClientSettings
        {
            get { return ABSettings.Instance; }
        }

        #endregion
    }
}
