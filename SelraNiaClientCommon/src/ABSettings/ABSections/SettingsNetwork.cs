/*
 * Singleton network settings section holding a WsSetting object with timeouts and sync intervals,
 * which itself holds a ServerAvailability group of three attribute-serialized timings, plus a set
 * of authentication, streaming and proxy flags. Both nested objects are created in field
 * initializers, so they exist from construction and GetHardDefaults only overwrites their values.
 * The outer GetHardDefaults first delegates to WsSetting.GetHardDefaults, then clears five flags;
 * AllowCookies and RestartInterval are left as they are.
 */
using System;
using System.Xml.Serialization;

namespace SelraNia.Client.Common.ABSettings.ABSections
{
    [Serializable]
    public class SettingsNetwork : GenericSingleton<SettingsNetwork>, ISettingsSection
    {
        #region Member Classes

        /// <summary>
        /// Has no defaults of its own; WsSetting.GetHardDefaults writes all three values.
        /// </summary>
        [Serializable]
        public class ServerAvailability
        {
            private int timeOut;
            private int poll;
            private int pingInterval;

            [XmlAttribute]
            public int TimeOut
            {
                get { return timeOut; }
                set { timeOut = value; }
            }

            [XmlAttribute]
            public int Poll
            {
                get { return poll; }
                set { poll = value; }
            }

            [XmlAttribute]
            public int PingInterval
            {
                get { return pingInterval; }
                set { pingInterval = value; }
            }
        }

        /// <summary>
        /// Implements ISettingsSection so it can reset itself, and the outer section relies on that
        /// instead of resetting these fields directly.
        /// </summary>
        [Serializable]
        public class WsSetting : ISettingsSection
        {
            #region ISettingsSection Members


            private ServerAvailability serverAvailabilityDetails = new ServerAvailability();

            private int defaultTimeOut;

            private int typesSynchInterval;    

		    private bool fullTypesSynch;

            private int cookiesRefreshInterval;

            public ServerAvailability ServerAvailability
            {
                get { return serverAvailabilityDetails; }
                set { serverAvailabilityDetails = value; }
            }

            public int DefaultTimeOut
            {
                get { return defaultTimeOut; }
                set { defaultTimeOut = value; }
            }

            public int TypesSynchInterval
            {
                get { return typesSynchInterval; }
                set { typesSynchInterval = value; }
            }

            public bool FullTypesSynch
            {
                get { return fullTypesSynch; }
                set { fullTypesSynch = value; }
            }

            public int CookiesRefreshInterval
            {
                get { return cookiesRefreshInterval; }
                set { cookiesRefreshInterval = value; }
            }

            /// <summary>
            /// Mutates the existing ServerAvailability instead of creating a new one, so a
            /// reference obtained earlier sees the new values; this depends on that child not
            /// having been set to null through its setter.
            /// </summary>
            public void GetHardDefaults()
            {
                serverAvailabilityDetails.TimeOut = 13;
                serverAvailabilityDetails.Poll = 600;
                serverAvailabilityDetails.PingInterval = 60;
                this.defaultTimeOut = 90;
                this.typesSynchInterval = 300;
                this.cookiesRefreshInterval = 1440;
                this.fullTypesSynch = false;
            }
            #endregion
        } 

        #endregion

        #region ISettingsSection Memebers



        public bool ResolveWsAddress
        {
            get
            {
                return resolveWsAddress;
            }
            set
            {
                resolveWsAddress = value;
            }
        }


        public WsSetting WsSettings
        {
            get { return wsSetting; }
            set { wsSetting = value; }
        }

        /// <summary>
        /// Initialized here rather than lazily, so WsSettings is non-null on a new instance and
        /// GetHardDefaults can call into it without a null check.
        /// </summary>
        private WsSetting wsSetting = new WsSetting();

        private bool resolveWsAddress;
        private bool customAuth;
        private bool f5Auth;
        private bool enableStreaming;
        private bool forceDefaultProxy;
        public bool CustomAuth
        {
            get
            {
                return customAuth;
            }
            set
            {
                customAuth = value;
            }
        }

        public bool F5Auth
        {
            get
            {
                return f5Auth;
            }
            set
            {
                f5Auth = value;
            }
        }
        public bool EnableStreaming
        {
            get
            {
                return this.enableStreaming;
            }
            set
            {
                this.enableStreaming = value;
            }
        }

        public bool ForceDefaultProxy
        {
            get
            {
                return this.forceDefaultProxy;
            }
            set
            {
                this.forceDefaultProxy = value;
            }
        }

        /// <summary>
        /// Auto-properties that GetHardDefaults does not touch; on a new instance they start as
        /// false and 0.
        /// </summary>
        public bool AllowCookies { get; set; }

        public int RestartInterval { get; set; }

        public void GetHardDefaults()
        {
            wsSetting.GetHardDefaults();

            resolveWsAddress = false;
            this.customAuth = false;
            // Goes through the F5Auth setter, which only stores the value, so the effect matches
            // assigning the field as the neighbouring lines do.
            this.F5Auth = false;
            this.enableStreaming = false;
            this.forceDefaultProxy = false;
        }
        #endregion
    }
}
