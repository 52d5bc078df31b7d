/*
 * Finds, builds and caches the exit-point modules configured for an interface type. LoadModules<T>
 * builds the list once per type through PreloadModules, which reads the XML file from the
 * configured base directory and passes it to CreateModules. That method selects ExitPoint elements
 * whose Interface matches T's simple name and constructs one module per enabled entry. The parsed
 * document and the per-type lists are state shared on the single Instance and kept for the life of
 * the process.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Xml;

using SelraNia.Common.API;
using SelraNia.Common.Config;

namespace SelraNia.Common.ExitPoints
{
    public class ExitPointsManager : IExitPointsManager
    {

        #region File & Section Names

        public sealed class FileNames
        {
            public const string SampleConfiguration = "SelraNiaExitPointsSample.xml";
            public const string CustomConfiguration = "SelraNiaExitPoints.xml";
        }
        /// <summary>
        /// Element names expected in the configuration; each ExitPoint element holds these child
        /// elements as text.
        /// </summary>
        private sealed class SectionNames
        {
            public const string Root = "ExitPoint";
            public const string Name = "Name";
            public const string Description = "Description";
            public const string Ordinal = "Ordinal";
            public const string Enabled = "Enabled";
            public const string Source = "Source";
            public const string Location = "Location";
            public const string Interface = "Interface";
            public const string Implementer = "Implementer";
        }
        #endregion

        /// <summary>
        /// The only instance, since the constructor is private; all callers share its caches.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static readonly IExitPointsManager Instance = new ExitPointsManager();
        private readonly object _locker = new object();

        /// <summary>
        /// Maps an interface Type to the SortedList of its modules keyed by ordinal; a non-null
        /// entry means that type has been built.
        /// </summary>
        private readonly Hashtable _allModules;
        /// <summary>
        /// Parsed configuration; the object is assigned before the file is read, so the file is
        /// read at most once per manager.
        /// </summary>
        private XmlDocument _xmlConfiguration;

        #region Constructor

        private ExitPointsManager()
        {
            _allModules = new Hashtable();
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Preload all relevant exit points modules.
        /// </summary>
        public System.Collections.Generic.IList<IExitPointModule<T>> LoadModules<T>()
        {
            // The check runs without the lock, and building happens under it, so configuration
            // reading and assembly loading here never run concurrently.
            if (_allModules[typeof(T)] == null)
            {
                lock (_locker)
                {
                    PreloadModules<T>();
                }
            }

            // Preload all modules that implement T interface
            SortedList<int, IExitPointModule<T>> list = (SortedList<int, IExitPointModule<T>>)_allModules[typeof(T)];

            // Values are returned in ascending ordinal order.
            return list.Values;
        }

        #endregion

        #region Methods

        private void PreloadModules<T>()
        {
            // This empty list is what gets stored when the file is missing or loading throws, so
            // LoadModules does not try this type again.
            SortedList<int, IExitPointModule<T>> list = new SortedList<int, IExitPointModule<T>>(); // Will be used as container

            string configurationPath = BuildConfigurationPath(FileNames.CustomConfiguration);
            ExitPointsLog.WriteEntry("Loading configuration from '{0}'.", ExitPointsLog.Level.Info, configurationPath);

            if (File.Exists(configurationPath))
            {
                try
                {
                    if (_xmlConfiguration == null)
                    {
                        _xmlConfiguration = new XmlDocument();
                        // With no resolver, LoadXml does not fetch external DTDs or entities
                        // referenced by the file.
                        _xmlConfiguration.XmlResolver = null;
                        ExitPointsLog.WriteEntry("Reading configuration text.", ExitPointsLog.Level.Info);

                        string textXml = File.ReadAllText(configurationPath);
                        ExitPointsLog.WriteEntry("Parsing configuration XML.", ExitPointsLog.Level.Info);

                        _xmlConfiguration.LoadXml(textXml);
                    }

                    // Preload all modules that implement T interface
                    list = CreateModules<T>(_xmlConfiguration);
                }
                catch (Exception oops)
                {
                    // Any exception, including one from loading a single module's assembly, drops
                    // every module for this interface, since list keeps its empty value.
                    ExitPointsLog.WriteEntry("Failed to load configuration.",
                                             oops, ExitPointsLog.Level.Warn);
                }
            }
            else
            {
                ExitPointsLog.WriteEntry("Configuration not found.", ExitPointsLog.Level.Info);
            }

            _allModules[typeof(T)] = list;
        }

        private string BuildConfigurationPath(string fileName)
        {
            string baseDirectory = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.BaseDirectory);
            return Path.Combine(baseDirectory, fileName);
        }

        /// <summary>
        /// Preload all so that we don t have to spend time disk cycles each time.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <returns></returns>
        private SortedList<int, IExitPointModule<T>> CreateModules<T>(XmlNode xml)
        {
            string interfaceName = typeof(T).Name;
            ExitPointsLog.WriteEntry("Loading '{0}' interface implementer(s).",
                                     ExitPointsLog.Level.Info, interfaceName);

            // For a type named IMyHook this gives //ExitPoint[Interface = 'IMyHook']; only the
            // simple type name is compared, not the namespace.
            string xpathQuery = string.Format("//{0}[{1} = '{2}']",
                                                SectionNames.Root,
                                                SectionNames.Interface,
                                                interfaceName);

            XmlNodeList nodes = xml.SelectNodes(xpathQuery);
            if (nodes == null)
                return null;
            SortedList<int, IExitPointModule<T>> list = new SortedList<int, IExitPointModule<T>>();

            foreach (XmlNode node in nodes)
            {
                // Each missing child element gives its type's default: null for text, 0 for
                // Ordinal, and false for Enabled, which skips the entry.
                string name = SelectValue<string>(node, SectionNames.Name);
                ExitPointsLog.WriteEntry("\t{0} = '{1}'.", ExitPointsLog.Level.Debug, SectionNames.Name, name);

                string description = SelectValue<string>(node, SectionNames.Description);
                ExitPointsLog.WriteEntry("\t{0} = '{1}'.",
                                        ExitPointsLog.Level.Debug, SectionNames.Description, description);

                int ordinal = SelectValue<int>(node, SectionNames.Ordinal);
                ExitPointsLog.WriteEntry("\t{0} = '{1}'.",
                                        ExitPointsLog.Level.Debug, SectionNames.Ordinal, ordinal);

                bool enabled = SelectValue<bool>(node, SectionNames.Enabled);
                ExitPointsLog.WriteEntry("\t{0} = '{1}'.",
                                        ExitPointsLog.Level.Debug, SectionNames.Enabled, enabled);

                ExitPointSource source = SelectValue<ExitPointSource>(node, SectionNames.Source);
                ExitPointsLog.WriteEntry("\t{0} = '{1}'.",
                                        ExitPointsLog.Level.Debug, SectionNames.Source, source);

                string location = SelectValue<string>(node, SectionNames.Location);
                ExitPointsLog.WriteEntry("\t{0} = '{1}'.",
                                        ExitPointsLog.Level.Debug, SectionNames.Location, location);

                string implementer = SelectValue<string>(node, SectionNames.Implementer);
                ExitPointsLog.WriteEntry("\t{0} = '{1}'.",
                                        ExitPointsLog.Level.Debug, SectionNames.Implementer, implementer);

                if (enabled)
                {
                    ExitPointsLog.WriteEntry("Creating module '{0}'.", ExitPointsLog.Level.Info, name);
                    // Constructing the module loads its assembly and creates the implementer at
                    // once, so a failure here is thrown out to PreloadModules.
                    IExitPointModule<T> module = new ExitPointModule<T>(name,
                                                                        description,
                                                                        ordinal,
                                                                        enabled,
                                                                        source,
                                                                        location,
                                                                        interfaceName,
                                                                        implementer);

                    // A duplicate ordinal is moved past the current highest key: with keys 1 and
                    // 5, a second module with ordinal 1 is stored under 6. The module's own
                    // Ordinal still reports the configured value.
                    if (list.ContainsKey(ordinal))
                    {
                        // Replace ordinal if already exists
                        ordinal = list.Keys[list.Keys.Count - 1] + 1;
                    }
                    list.Add(ordinal, module);

                }
                else
                {
                    ExitPointsLog.WriteEntry("Module '{0}' is disabled.", ExitPointsLog.Level.Info, name);
                }
            }

            return list;
        }

        /// <summary>
        /// Reads the text of the named child element and converts it to T.
        /// </summary>
        private static T SelectValue<T>(XmlNode node, string query)
        {

            T value = default(T);
            XmlNode element = node.SelectSingleNode(query);
            if (element != null)
            {
                // Enum types are parsed by member name, and Enum.Parse throws for a name that is
                // not a member.
                if (typeof(T).BaseType == typeof(Enum))
                {
                    value = (T)Enum.Parse(typeof(T), element.InnerText);
                }
                else
                {
                    // Convert.ChangeType parses the text, so Enabled must read true or false; text
                    // such as 1 throws a FormatException.
                    value = (T)Convert.ChangeType(element.InnerText, typeof(T));
                }
            }
            return value;
        }
        #endregion
    }
}
