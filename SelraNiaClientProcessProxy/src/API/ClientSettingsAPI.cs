/*
 * Supplies the client's ABSettings, either preset through SetABSettings or fetched from the
 * settings handler obtained by GetRemoteObject and kept in _settings for later reads. A failed
 * fetch is logged and answered with a fresh default ABSettings that is not stored, so the next
 * read tries the remote handler again.
 */
using System;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientSettings;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.Proxy.API
{
    public class ClientSettingsAPI : Base , IClientSettings
    {
        ABSettings _settings = null;

        /// <summary>
        /// Lets internal code preset the settings, so the getter skips the remote handler while
        /// _settings is non-null.
        /// </summary>
        internal void SetABSettings(ABSettings settings)
        {
            _settings = settings;
        }

        #region IClientSettings Members
        /// <summary>
        /// Gets the Client settings 
        /// </summary>
        public ABSettings Settings
        {
            get
            {
                if (_settings == null)
                {
                    try
                    {
                        IClientSettingsHandler objProxy = GetRemoteObject<IClientSettingsHandler>();                        
                        _settings = objProxy.ClientSettings;
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("Failed getting client settings, default values will be used.", ex);
                        return new ABSettings();
                    }
                } 
                return _settings;
            }
        }
        #endregion
    }
}
