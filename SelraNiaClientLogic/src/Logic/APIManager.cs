/*
 * Lazily builds a single SettingsLogic per APIManager and hands it out through the ISettingsLogic
 * property, creating it on the first read.
 */
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic.Managers;
using SelraNia.Common.API;
using SelraNia.Common.Config;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.Logic.Logic
{
    public class APIManager : IAPIManager
    {
        private SettingsLogic m_SettingsLogic;
        public ISettingsLogic SettingsLogic
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops a second thread that passed the outer test from
                // replacing the instance another thread just made.
                if (m_SettingsLogic == null)
                {
                    lock (this)
                    {
                        if (m_SettingsLogic == null)
                        {
                            m_SettingsLogic = new SettingsLogic();
                        }
                    }
                }
                return m_SettingsLogic;
            }
        }
    }
}
