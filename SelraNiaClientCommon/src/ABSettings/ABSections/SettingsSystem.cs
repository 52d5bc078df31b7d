/*
 * Holds system-level client settings: certificate revocation checking, a server port, tracing and
 * a nested memory-flush block. The constructor applies the hard defaults at once, so a fresh
 * instance has revocation checking on, port 9999 and tracing off. The memory options nest two
 * levels deep: SettingsSystem owns a MemorySetting, which owns a FlushMemory whose three values
 * serialize as XML attributes. GetHardDefaults cascades into MemorySetting but never resets
 * Interval.
 */
using System;
using System.Diagnostics;
using SelraNia.Common;

namespace SelraNia.Client.Common.ABSettings.ABSections
{
    [Serializable]
    public class SettingsSystem : GenericSingleton<SettingsSystem>, ISettingsSection
    {
        #region ISettingsSection Members
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool safeCertificateRevocation;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int abServerPort;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool m_enableTracing;

        /// <summary>
        /// Field initializers run before this body, so memorySetting already exists when
        /// GetHardDefaults reaches into it.
        /// </summary>
        public SettingsSystem()
        {
            GetHardDefaults();
        }
        /// <summary>
        /// Groups the memory-flush options; the XmlAttribute marks make XmlSerializer write its
        /// three values as attributes of one element instead of as child elements.
        /// </summary>
        [Serializable]
        public class FlushMemory
        {
            bool ipcProxy;
            bool ipcProcess;
            [System.Xml.Serialization.XmlAttribute]
            public bool IpcProxy
            {
                [DebuggerNonUserCode]
                get { return ipcProxy; }
                [DebuggerNonUserCode]
                set { ipcProxy = value; }
            }
            [System.Xml.Serialization.XmlAttribute]
            public bool IpcProcess
            {
                [DebuggerNonUserCode]
                get { return ipcProcess; }
                [DebuggerNonUserCode]
                set { ipcProcess = value; }
            }
            [System.Xml.Serialization.XmlAttribute]
            public long Interval
            {
                [DebuggerNonUserCode]
                get { return interval; }
                [DebuggerNonUserCode]
                set { interval = value; }
            }
            long interval = 1800; // 30*60 seconds
        }
        [Serializable]
        public class MemorySetting : ISettingsSection
        {
            /// <summary>
            /// Created inline so a new MemorySetting always has a FlushMemory for GetHardDefaults
            /// to update.
            /// </summary>
            FlushMemory flushMemory = new FlushMemory();

            #region ISettingsSection Members
            public FlushMemory FlushMemory
            {
                [DebuggerNonUserCode]
                get { return flushMemory; }
                [DebuggerNonUserCode]
                set { flushMemory = value; }
            }

            /// <summary>
            /// Clears only the two IPC flags; Interval is untouched, so after a reset it still
            /// holds 1800 or any value set earlier.
            /// </summary>
            public void GetHardDefaults()
            {
                flushMemory.IpcProcess = false;
                flushMemory.IpcProxy = false;
            }
            #endregion
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        MemorySetting memorySetting = new MemorySetting();
        public bool SafeCertificateRevocation
        {
            [DebuggerNonUserCode]
            get { return safeCertificateRevocation; }
            [DebuggerNonUserCode]
            set { safeCertificateRevocation = value; }
        }
        public int ABServerPort
        {
            [DebuggerNonUserCode]
            get { return abServerPort; }
            [DebuggerNonUserCode]
            set { abServerPort = value; }
        }

        public MemorySetting MemorySettings
        {
            [DebuggerNonUserCode]
            get { return memorySetting; }
            [DebuggerNonUserCode]
            set { memorySetting = value; }
        }

        public bool EnableTracing
        {
            [DebuggerNonUserCode]
            get { return m_enableTracing; }
            [DebuggerNonUserCode]
            set { m_enableTracing = value; }
        }
        #endregion
        #region ISettingsSection Members

        /// <summary>
        /// Resets the nested memory block first, then assigns the scalars; whichever MemorySetting
        /// is currently assigned is the one that gets reset.
        /// </summary>
        public void GetHardDefaults()
        {
            memorySetting.GetHardDefaults();
            safeCertificateRevocation = true;
            abServerPort = 9999;
            m_enableTracing = false;
        }
        #endregion
    }
}
