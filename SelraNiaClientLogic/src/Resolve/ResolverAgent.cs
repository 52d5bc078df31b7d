/*
 * Lazily picks one resolver on first access to Instance: OutlookResolverAgent when the
 * UseOutlookGAL setting is true, SelraNiaResolverAgent otherwise. The choice then stays fixed for
 * the process, even if the setting changes later.
 */
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Common.Resolve;

namespace SelraNia.Client.Logic.Resolve
{
    public class ResolverAgent
    {
        private static IResolverAgent m_Instance;

        static ResolverAgent()
        {
        }

        private ResolverAgent()
        {
        }

        public static IResolverAgent Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    if (ClientProxy.Instance.ABSettings.UI.UseOutlookGAL)
                    {
                        m_Instance = new OutlookResolverAgent();
                    }
                    else
                    {
                        m_Instance = new SelraNiaResolverAgent();
                    }
                }

                return m_Instance;
            }
        }
    }
}
