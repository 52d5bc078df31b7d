/*
 * Holds a singleton settings section whose values are read and written through public properties,
 * with nested classes grouping polling, server and template-sync options. Simple values marked
 * [XmlAttribute] serialize as XML attributes, the rest as elements. GetHardDefaults on the outer
 * class resets its own scalar fields and, through the generic SetHardDefaults helper, replaces
 * each of the three nested sections with a fresh instance that then runs its own GetHardDefaults.
 * The PollingSettings, ABSettingsOnServer and ABTemplateSync getters use the same helper lazily,
 * so reading them before any value is assigned yields a defaulted section rather than null.
 */
using System;
using System.Xml.Serialization;

namespace SelraNia.Client.Common.ABSettings.ABSections
{
    [Serializable]
    public class SettingsData : GenericSingleton<SettingsData>, ISettingsSection
    {
        #region Member Classes
        /// <summary>
        /// Holds one interval, written as an XML attribute; it has no defaults of its own, and
        /// PollingSetting.GetHardDefaults sets it to 0.
        /// </summary>
        [Serializable]
        public class PollingMode
        {
            private int interval;
            [XmlAttribute]
            public int Interval
            {
                get { return interval; }
                set { interval = value; }
            }
        }

        /// <summary>
        /// Groups an on/off flag with two integer timings; all three serialize as attributes, and
        /// PollingSetting.GetHardDefaults resets them to false, 0 and 0.
        /// </summary>
        [Serializable]
        public class SilentSync
        {
            private int first;
            private int interval;
            private bool val;

            [XmlAttribute]
            public bool Value
            {
                get { return val; }

                set { val = value; }
            }

            [XmlAttribute]
            public int Interval
            {
                get { return interval; }
                set { interval = value; }
            }

            [XmlAttribute]
            public int First
            {
                get { return first; }
                set { first = value; }
            }
        }

        /// <summary>
        /// Page size is the only member; PollingSetting.GetHardDefaults sets it to 20.
        /// </summary>
        [Serializable]
        public class ServerSync
        {
            private int newDocPageSize;

            [XmlAttribute]

            public int NewDocPageSize
            {
                get { return newDocPageSize; }
                set { newDocPageSize = value; }
            }
        }

        /// <summary>
        /// Uses an auto-property instead of a backing field; PollingSetting.GetHardDefaults sets it
        /// to 720.
        /// </summary>
        [Serializable]
        public class UserResolverDataSync
        {
            [XmlAttribute]
            public int Interval {get;set;}
        }

        /// <summary>
        /// Aggregates the four polling groups; unlike the outer class, it creates each child
        /// eagerly in its field initializers, so GetHardDefaults only overwrites values on the
        /// existing children and never replaces them.
        /// </summary>
        [Serializable]
        public class PollingSetting : ISettingsSection
        {
            private PollingMode pollingMode = new PollingMode();
            private SilentSync silentSync = new SilentSync();
            private ServerSync serverSync = new ServerSync();
            private UserResolverDataSync userResolverDataSync = new UserResolverDataSync();

            public PollingMode PollingMode
            {
                get { return pollingMode; }
                set { pollingMode = value; }
            }

            public SilentSync SilentSync
            {
                get { return silentSync; }
                set { silentSync = value; }
            }

            public ServerSync ServerSync
            {
                get { return serverSync; }
                set { serverSync = value; }
            }

            public UserResolverDataSync UserResolverDataSync
            {
                get { return userResolverDataSync; }
                set { userResolverDataSync = value; }
            }

            #region ISettingsSection Members

            /// <summary>
            /// Writes through the child objects, so it relies on none of them having been set to
            /// null through their setters; a null child would make this method throw.
            /// </summary>
            public void GetHardDefaults()
            {
                this.pollingMode.Interval = 0;

                this.silentSync.Value = false;
                this.silentSync.Interval = 0;
                this.silentSync.First = 0;

                this.serverSync.NewDocPageSize = 20;

                this.userResolverDataSync.Interval = 720;
            }

            #endregion
        }

        /// <summary>
        /// A flag and an interval, both serialized as attributes; hard defaults are true and 1.
        /// </summary>
        [Serializable]
        public class ABSettingsServer : ISettingsSection
        {
            private bool val;
            private int interval;

            [XmlAttribute]
            public bool Value
            {
                get { return val; }

                set { val = value; }
            }

            [XmlAttribute]
            public int Interval
            {
                get { return interval; }
                set { interval = value; }
            }

            #region ISettingsSection Members

            public void GetHardDefaults()
            {
                this.val = true;
                this.interval = 1;
            }

            #endregion
        }

        /// <summary>
        /// Shape and defaults match ABSettingsServer (true, 1), but as a separate type it has its
        /// own GetHardDefaults, so changing one leaves the other alone.
        /// </summary>
        [Serializable]
        public class ABTemplateSyncSetting : ISettingsSection
        {
            private bool val;
            private int interval;

            [XmlAttribute]
            public bool Value
            {
                get { return val; }

                set { val = value; }
            }

            [XmlAttribute]
            public int Interval
            {
                get { return interval; }
                set { interval = value; }
            }

            #region ISettingsSection Members

            public void GetHardDefaults()
            {
                this.val = true;
                this.interval = 1;
            }

            #endregion
        }
        #endregion

        #region ISettingsSection Memebers

        #region Members

        /// <summary>
        /// The three section references start as null and are filled by a setter, by
        /// GetHardDefaults, or lazily by their getters.
        /// </summary>
        private PollingSetting pollingSettings;
        private ABSettingsServer abSettingsOnServer;
        private ABTemplateSyncSetting abTemplateSync;
        private bool openDraftAdInOutlook;
        private int updateCheckInterval;
        private bool thinClient;
        private bool previewMeetingProtocol;
        private string wmlToHTMLConversion;
        private string defaultHtmlEncoding;
        private int timeToWaitOnNetworkError;
        private int timeToWaitOnFileLock;
        private int maxEntriesInCache;
        private int maxUsersResolve;
        private bool enableFoldersSupport;
        #endregion

        #region Properties
        /// <summary>
        /// Building on first read means a null here, whether never assigned or explicitly set, is
        /// replaced by a freshly defaulted PollingSetting; that instance is kept and returned on
        /// later reads.
        /// </summary>
        public PollingSetting PollingSettings
        {
            get
            {
                if (pollingSettings == null)
                {
                    SetHardDefaults(ref pollingSettings);
                }
                return pollingSettings;
            }
            set { pollingSettings = value; }
        }

        public int UpdateCheckInterval
        {
            get { return updateCheckInterval; }
            set { updateCheckInterval = value; }
        }

        public bool ThinClient
        {
            get { return thinClient; }
            set { thinClient = value; }
        }

        public bool PreviewMeetingProtocol
        {
            get { return previewMeetingProtocol; }
            set { previewMeetingProtocol = value; }
        }

        public string WmlToHTMLConversion
        {
            get { return wmlToHTMLConversion; }
            set { wmlToHTMLConversion = value; }
        }

        public string DefaultHtmlEncoding
        {
            get { return defaultHtmlEncoding; }
            set { defaultHtmlEncoding = value; }
        }

        /// <summary>
        /// Virtual, as are the next three, so a subclass can override these four values; the base
        /// simply returns the field.
        /// </summary>
        public virtual int TimeToWaitOnNetworkError
        {
            get { return timeToWaitOnNetworkError; }
            set { timeToWaitOnNetworkError = value; }
        }

        public virtual int TimeToWaitOnFileLock
        {
            get { return timeToWaitOnFileLock; }
            set { timeToWaitOnFileLock = value; }
        }

        public virtual int MaxEntriesInCache
        {
            get { return maxEntriesInCache; }
            set { maxEntriesInCache = value; }
        }

        public virtual int MaxUsersResolve
        {
            get { return maxUsersResolve; }
            set { maxUsersResolve = value; }
        }

        public ABSettingsServer ABSettingsOnServer
        {
            get
            {
                if (abSettingsOnServer == null)
                {
                    SetHardDefaults(ref abSettingsOnServer);
                }
                return abSettingsOnServer;
            }
            set { abSettingsOnServer = value; }
        }

        public ABTemplateSyncSetting ABTemplateSync
        {
            get
            {
                if (abTemplateSync == null)
                {
                    SetHardDefaults(ref abTemplateSync);
                }
                return abTemplateSync;
            }
            set { abTemplateSync = value; }
        }

        public bool OpenDraftAdInOutlook
        {
            get { return openDraftAdInOutlook; }
            set { openDraftAdInOutlook = value; }
        }

        public bool EnableFoldersSupport
        {
            get { return enableFoldersSupport; }
            set { enableFoldersSupport = value; }
        }

        /// <summary>
        /// GetHardDefaults resets SendLogToServer but not PreferGALToPAB, which keeps its current
        /// value (false on a new instance).
        /// </summary>
        public bool PreferGALToPAB { get; set; }

        public bool SendLogToServer { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Leaves updateCheckInterval and PreferGALToPAB untouched. Because SetHardDefaults assigns
        /// new objects, a PollingSetting, ABSettingsServer or ABTemplateSync reference a caller
        /// obtained earlier no longer belongs to this instance after the call.
        /// </summary>
        public void GetHardDefaults()
        {
            this.SetHardDefaults(ref this.pollingSettings);
            this.thinClient = false;

            //Text settings
            this.previewMeetingProtocol = false;
            wmlToHTMLConversion = "Clipboard";
            defaultHtmlEncoding = "windows-1255";
            this.timeToWaitOnNetworkError = 300;
            this.timeToWaitOnFileLock = 7;
            this.maxEntriesInCache = 1000;

            this.SendLogToServer = false;

            this.openDraftAdInOutlook = false;

            this.SetHardDefaults(ref this.abSettingsOnServer);
            this.SetHardDefaults(ref this.abTemplateSync);

            this.enableFoldersSupport = false;

            this.maxUsersResolve = 100;
        }

        /// <summary>
        /// Writes through ref, so the caller's field itself is replaced; the new() constraint
        /// guarantees a parameterless constructor for Activator.CreateInstance, and the fresh
        /// instance then fills in its own defaults. Example: SetHardDefaults(ref abTemplateSync)
        /// leaves abTemplateSync pointing to a new object with Value true and Interval 1.
        /// </summary>
        private void SetHardDefaults<T>(ref T section) where T : ISettingsSection, new()
        {
            section = Activator.CreateInstance<T>();
            section.GetHardDefaults();
        }
        #endregion

        #endregion
    }
}
