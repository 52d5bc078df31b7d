using System;
using System.Reflection;

using SelraNia.Common.Helpers;

namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Exit points module encapsulation.
    /// </summary>
    /// <typeparam name="T">Exit point interface.</typeparam>
    /// <remarks>
    /// The <see cref="ExitPointModule{T}"/> class is immutable.
    /// </remarks>
    public class ExitPointModule<T> : IExitPointModule<T>
    {

        #region Properties

        private readonly string _name;
        /// <summary>
        /// Gets the name of this module.
        /// </summary>
        /// <value>
        /// Name of this module as provided by Wfm administrator.
        /// Can be used for representation purposes.
        /// </value>
        public string Name { get { return _name; } }

        private readonly string _description;
        /// <summary>
        /// Gets the description of this module.
        /// </summary>
        /// <value>
        /// Descriptive information provided by Wfm administrator.        
        /// </value>
        public string Description { get { return _description; } }

        private readonly int _ordinal;
        /// <summary>
        /// Gets the ordinal number of this module.
        /// </summary>
        /// <value>
        /// Defines ordinal position of the module in the stack of exit point modules.
        /// </value>
        public int Ordinal { get { return _ordinal; } }

        private readonly bool _enabled;
        /// <summary>
        /// Gets a value indicating whether exit point module is activated. 
        /// </summary>
        public bool Enabled { get { return _enabled; } }

        private readonly ExitPointSource _source;
        /// <summary>
        /// Gets the source type of the exit point implementation. 
        /// </summary>
        public ExitPointSource Source { get { return _source; } }

        private readonly string _location;
        /// <summary>
        /// Gets the location of the exit point implementer. 
        /// </summary>
        /// <value>
        /// Should be an assembly file path or any web-accessible URI.
        /// </value>
        public string Location { get { return _location; } }

        private readonly string _interface;
        /// <summary>
        /// Gets the name of the exit point interface being implemented. 
        /// </summary>
        public string Interface { get { return _interface; } }

        private readonly string _implementer;
        /// <summary>
        /// Gets the name of the implementing class. 
        /// </summary>
        public string Implementer { get { return _implementer; } }

        private readonly T _instance;
        /// <summary>
        /// Gets instance of the exit point implementer. 
        /// </summary>
        public T Instance { get { return _instance; } }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ExitPointModule(string name, string description, int ordinal, bool enabled,
                                ExitPointSource source, string location, string @interface, string implementer)
        {
            // Description may be null or empty. The four fields checked here are needed to find
            // and load the implementer.
            SelraNia.Common.Logging.ExceptionHelper.ThrowIfArgumentNullOrEmpty(name, "name");
            SelraNia.Common.Logging.ExceptionHelper.ThrowIfArgumentNullOrEmpty(location, "location");
            SelraNia.Common.Logging.ExceptionHelper.ThrowIfArgumentNullOrEmpty(@interface, "interface");
            SelraNia.Common.Logging.ExceptionHelper.ThrowIfArgumentNullOrEmpty(implementer, "implementer");


            _name = name;
            _description = description;
            _ordinal = ordinal;
            _enabled = enabled;
            _source = source;
            _location = location;
            _interface = @interface;
            _implementer = implementer;

            // Loading happens in the constructor, so building a module loads its assembly and may
            // throw ExitPointException.
            _instance = CreateInstance();
        }
        #endregion

        /// <summary>
        /// Loads exit point interface implementer.
        /// </summary>
        /// <returns>Interface implementer.</returns>
        private T CreateInstance()
        {
            Assembly assembly = LoadAssembly();

            // A new handler is added for each module created and is never removed. Each one stays
            // on the current AppDomain and keeps its module alive.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
            // Assembly.CreateInstance returns null when the type is not found. If the type exists
            // but does not implement T, the cast throws InvalidCastException.
            T instance = (T)assembly.CreateInstance(Implementer);
            if ((object)instance == null)
            {
                throw new ExitPointException(
                    string.Format("Failed to create instance of '{0}' declared in '{1}'.",
                                    Implementer, Location));
            }

            return instance;
        }

        
        private Assembly LoadAssembly()
        {
            // Environment variables in Location, such as %ProgramFiles%, are expanded before
            // loading.
            return Assembly.LoadFrom(Environment.ExpandEnvironmentVariables(Location));
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // skipping some assemblies that require x86 permissions
            if (args.Name.Contains("XmlSerializers") ||
                args.Name.StartsWith("zx_") ||
                args.Name.StartsWith("Microsoft"))
            {
                return null;
            }

            // Rewrites the requested assembly name to use this library's own version.
            var typeVersion = GetType().Assembly.GetName().Version;
            var newTypeString = TypeResolver.GetNewTypeString(args.Name, typeVersion.ToString());
            // Every culture in this list is replaced with "he". The order matters: the longer
            // "en-US" is handled before "en", otherwise "en-US" would become "he-US".
            newTypeString = newTypeString
                .Replace("Culture=he-IL", "Culture=he")
                .Replace("Culture=en-US", "Culture=he")
                .Replace("Culture=en", "Culture=he");
            if (!string.IsNullOrEmpty(newTypeString))
            {
                var newAssembly = Assembly.Load(newTypeString);
                return newAssembly;
            }
            return null;
        }

    }
}
