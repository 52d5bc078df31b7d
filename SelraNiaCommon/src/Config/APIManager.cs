/*
 * Forwards SettingsLogic to a concrete IAPIManager that the constructor creates by reflection.
 * When both static AssemblyName and FullTypeName are set, that type is created directly. Otherwise
 * an assembly name is taken from AssemblyName or from the APIManagerAssemblyName app setting, and
 * the assembly is loaded with the executing assembly's version, culture and key token. The first
 * type in it that implements IAPIManager is then instantiated. The static properties are read only
 * during construction, so they must be set before the first instance is made.
 */
using System;
using System.Reflection;
using System.Text;

using SelraNia.Common.API;
using SelraNia.Common.Config.Configuration;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Config
{
    public class APIManager : IAPIManager
    {
        /// <summary>
        /// Stays null when the scan finds no type implementing IAPIManager; SettingsLogic then
        /// throws instead of returning.
        /// </summary>
        private readonly IAPIManager _concreteApiManager;

        public APIManager()
        {

            if (!String.IsNullOrEmpty(AssemblyName) && !String.IsNullOrEmpty(FullTypeName))
            {
                // Here the assembly name is passed as given, with no version suffix added as in
                // the other branch.
                var handle = Activator.CreateInstance(AssemblyName, FullTypeName);
                _concreteApiManager = (IAPIManager)handle.Unwrap();
            }
            else
            {
                const string ASSEMBLY_ERROR = "API Manager could not be initialized! Logic Assembly could not be loaded.";
                const string CONFIGURATION_ERROR = "API Manager could not be initialized! Logic configuration could not be retrieved.";
                const string REFLECTION_ERROR = "API Manager could not be initialized! API Manager class {0} could not be instanciated.";

                Type interf = typeof(IAPIManager);
                string assemblyName = AssemblyName;

                if (String.IsNullOrEmpty(assemblyName))
                {
                    try
                    {
                        assemblyName = ConfigurationProvider.APIManagerAssemblyName;
                    }
                    catch (Exception configException)
                    {
                        throw new Exception(CONFIGURATION_ERROR, configException);
                    }
                }

                string executingAssemblyVersion = Assembly.GetExecutingAssembly().ToString();

                // Assembly.ToString() gives the display name, so the text from its first comma on
                // is ", Version=..., Culture=..., PublicKeyToken=...". Appending it to a bare name
                // such as "X" makes "X, Version=..., ...", which binds the logic assembly to the
                // same version and key as this one.
                string fullAssemblyName = assemblyName + executingAssemblyVersion.Substring(executingAssemblyVersion.IndexOf(','));
                Assembly loadedAssembly;
                try
                {
                    loadedAssembly = Assembly.Load(fullAssemblyName);
                }
                catch (Exception exception)
                {
                    throw new Exception(ASSEMBLY_ERROR, exception);
                }

                Type[] types;

                try
                {
                    // GetTypes throws ReflectionTypeLoadException when some types cannot be
                    // loaded; the catch joins every loader message, one per line, into the thrown
                    // text.
                    types = loadedAssembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    var loaderExceptions = new StringBuilder();
                    if (ex.LoaderExceptions != null)
                    {
                        foreach (Exception exception in ex.LoaderExceptions)
                        {
                            loaderExceptions.AppendLine(exception.Message);
                        }
                    }

                    throw new Exception(string.Format("Error while trying to get types from assembly '{0}':{1}{2}", fullAssemblyName, Environment.NewLine, loaderExceptions));
                }

                foreach (Type type in types)
                {
                    if (interf.IsAssignableFrom(type))
                    {
                        try
                        {
                            _concreteApiManager = (IAPIManager)loadedAssembly.CreateInstance(type.FullName);
                            Log.GetLog().Debug(ASSEMBLY_LOADED);
                        }
                        catch (Exception exception)
                        {
                            throw new Exception(string.Format(REFLECTION_ERROR, type.FullName), exception);
                        }

                        // Only the first matching type in GetTypes order is created.
                        break;
                    }
                }

            }


        }
        public static string AssemblyName { get; set; }
        public static string FullTypeName { get; set; }

        #region IAPIManager Members

        private const string ASSEMBLY_LOADED = "API Manager loaded.";
        private const string API_MANAGER_NOT_INITIALIZED = "API Manager is not initialized!";

        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public ISettingsLogic SettingsLogic
        {
            get
            {
                if (_concreteApiManager == null)
                {
                    throw new Exception(API_MANAGER_NOT_INITIALIZED);
                }
                return _concreteApiManager.SettingsLogic;
            }
        }

        #endregion
    }
}
