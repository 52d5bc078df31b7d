/*
 * Keeps one process-wide settings object of type T, created lazily and swappable at run time. A
 * loader must be assigned through SettingsLoader before Instance is read; Instance then asks it
 * once for the settings, and its SettingsChanged event replaces the object later, with a
 * ManualResetEvent holding readers back during the swap. Derived classes register sections in
 * InitCollection, and the constructor then applies each section's hard defaults.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using SelraNia.Common;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.Common.ABSettings
{
    [Serializable]
    public abstract class SettingsCollection<T, E> where T : ISettings, new()
    {
        public abstract T GetHardDefaults();
        public abstract string GetSettingsFileName();
        public abstract bool GetIsConnected();
        protected abstract void InitCollection();

        /// <summary>
        /// The file name and connection flag go into static fields, so every call with loadFile
        /// true overwrites them for all collections of the same T and E; with false they keep
        /// earlier values.
        /// </summary>
        public SettingsCollection(bool loadFile)
        {
            if (loadFile)
            {
                settingsFileName = GetSettingsFileName();
                isConnected = GetIsConnected();
            }
            // InitCollection must register the sections before SetHardDefaults walks them.
            InitCollection();
            SetHardDefaults();
        }

        public SettingsCollection()
            : this(true)
        {
        }

        private System.Exception lastException = null;
        [XmlIgnore()]
        [System.Diagnostics.DebuggerNonUserCode]
        public System.Exception LastException
        {
            get { return lastException; }
            set { lastException = value; }
        }



        protected Dictionary<E, ISettingsSection> defaultsSettings = new Dictionary<E, ISettingsSection>();

        /// <summary>
        /// Static fields are shared per closed generic type, so each T and E pair has its own
        /// instance, loader and gate.
        /// </summary>
        private static readonly object s_instanceLocker = new object();
        private static T instance;
        private static ISettingsReloader<T> s_settingsReLoader = null;
        private static string settingsFileName;
        private static bool isConnected;
        /// <summary>
        /// Starts signaled so readers pass freely; only a reload closes it.
        /// </summary>
        private static ManualResetEvent reloadingEvent = new ManualResetEvent(true);

        [XmlIgnore()]
        internal static T Instance
        {
            get
            {
                if (s_settingsReLoader == null)
                {
                    throw new SettingsException("SettingsLoader not initialized (only SelraNiaProcess.exe may access the Settings):", SettingsErrorCode.NotInitializedSettingsLoader);
                }

                // The outer test skips the lock once loaded; the inner one stops two threads from
                // both calling GetSettings.
                if (instance == null)
                {
                    lock (s_instanceLocker)
                    {
                        if (instance == null)
                        {
                            instance = s_settingsReLoader.GetSettings();
                        }
                    }
                }
                // Waits out a reload in progress, so the object returned is the replacement rather
                // than one caught mid-swap.
                reloadingEvent.WaitOne();
                return instance;
            }
        }

        [XmlIgnore()]
        public static T EmptyInstance
        {
            get
            {
                // Needs no loader; if this runs first, Instance later returns this empty T instead
                // of asking the loader, since instance is no longer null.
                if (instance == null)
                {
                    lock (s_instanceLocker)
                    {
                        if (instance == null)
                        {
                            instance = new T();
                        }
                    }
                }
                return instance;
            }
        }

        [XmlIgnore()]
        internal static ISettingsReloader<T> SettingsLoader
        {
            set
            {
                ExceptionHelper.ThrowIfArgumentNull(value, "value");

                lock (s_instanceLocker)
                {
                    s_settingsReLoader = value;
                    // Removing before adding keeps the handler subscribed once, even when the same
                    // loader is assigned again.
                    s_settingsReLoader.SettingsChanged -= Settings_SettingsChanged;
                    s_settingsReLoader.SettingsChanged += Settings_SettingsChanged;
                }
                Log.ClientLog.Debug("ISettingsReLoader loaded");
            }
        }

        private static void Settings_SettingsChanged(object sender, EventArgs<T> e)
        {
            // Closing the gate first makes Instance readers wait until the new object from the
            // event is stored.
            reloadingEvent.Reset();
            instance = e.Argument;
            reloadingEvent.Set();
            Log.ClientLog.Info("ABSettings reloaded.");
        }

        protected void SetHardDefaults()
        {
            // Runs once per section registered in InitCollection; an empty dictionary does
            // nothing.
            foreach (E key in defaultsSettings.Keys)
            {
                defaultsSettings[key].GetHardDefaults();
            }
        }

        internal static T LoadSettings(string settingsXml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(settingsXml)))
            {
                // Uses the serializer for T; malformed XML or a document of another shape throws.
                return (T)SerializerFactory.Instance.CreateSerializer(typeof(T)).Deserialize(reader);
            }
        }

        internal string SerializeSettings()
        {
            StringWriter oSw = null;
            XmlDocument xDoc = new XmlDocument();

            try
            {
                oSw = new StringWriter();
                // Serializes this collection with the serializer built for T, then reparses the
                // text into a document so nodes can be added.
                SerializerFactory.Instance.CreateSerializer(typeof(T)).Serialize(oSw, this);

                xDoc = new XmlDocument();
                xDoc.LoadXml(oSw.ToString());
                oSw.Close();

                oSw = new StringWriter();
                XmlTextWriter xmlTextWriter = new XmlTextWriter(oSw);

                // The extra nodes come from the static instance rather than this object and are
                // appended under the root element.
                foreach (XmlNode node in SettingsCollection<T, E>.instance.GetNonDeserializedSettings(xDoc))
                {
                    xDoc.DocumentElement.AppendChild(node);
                }
            }
            finally
            {
                if (oSw != null)
                {
                    oSw.Close();
                    oSw.Dispose();
                }
            }

            return xDoc.InnerXml;
        }
    }

    /// <summary>
    /// Carries a SettingsErrorCode so callers can tell failures apart, such as
    /// NotInitializedSettingsLoader thrown by Instance.
    /// </summary>
    [Serializable()]
    public class SettingsException : ApplicationException
    {
        private readonly SettingsErrorCode errorCode;

        public SettingsErrorCode ErrorCode
        {
            get { return errorCode; }
        }

        public SettingsException(string message, SettingsErrorCode errorCode)
            : base(message)
        {
            this.errorCode = errorCode;
        }

        public SettingsException(string message, SettingsErrorCode errorCode, Exception innerException)
            : base(message, innerException)
        {
            this.errorCode = errorCode;
        }

    }

}
