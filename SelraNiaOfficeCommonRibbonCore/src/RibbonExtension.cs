/*
 * Office obtains the custom UI XML through GetCustomUI and then calls back by name through
 * IDispatch. Implementing IReflect lets those names resolve against the Callbacks dictionary
 * instead of real methods, with InvokeMember looking up the RibbonMethodInfo and running it.
 * Invoke is the shared handler behind those entries; it uses the first argument to tell a control
 * callback, an image request and the onLoad call apart. The constructor wires the OfficeRibbon,
 * the built-in commands manager and the backstage to this instance, and the XML namespace follows
 * the host's version.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Office.Core;
using SelraNia.Office.Common.RibbonCore.Backstage;
using System.Text;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    /// <summary>
    /// RibbonExtension builds the custom ribbon xml for an office application and dispatches
    /// all ribbon callbacks to the registered ribbon components.
    /// </summary>
    public sealed class RibbonExtension : IDisposable, IReflect, IRibbonExtensibility
    {
        /// <summary>
        /// Used for hosts with a major version of 12 or lower; the other namespace is used for
        /// every later version.
        /// </summary>
        private const String OFFICE_2007_NAMESPACE = "http://schemas.microsoft.com/office/2006/01/customui";
        private const String OFFICE_2010_NAMESPACE = "http://schemas.microsoft.com/office/2009/07/customui";

        private Dictionary<String, RibbonMethodInfo> _callbacks;
        private OfficeRibbon _officeRibbon;
        private BuiltInRibbonControlsManager _builtInRibbon;
        /// <summary>
        /// Snapshot of the callback table, built on the first GetMethods call.
        /// </summary>
        private RibbonMethodInfo[] _methodInfos;
        private IRibbonUI _ribbonUI;

        private readonly OfficeAppCapabilities _appCapabilities;
        private readonly String _xmlNamespace;

        /// <summary>
        /// The callbacks for all registered ribbon components.
        /// </summary>
        internal Dictionary<String, RibbonMethodInfo> Callbacks
        {
            get
            {
                // The dictionary must exist before the RegisterCallbacks calls run, because
                // AddCallback writes to _callbacks directly and would hit null otherwise.
                if (_callbacks == null)
                {
                    _callbacks = new Dictionary<String, RibbonMethodInfo>();
                    OfficeRibbon.RegisterCallbacks(this);
                    RibbonPropertyStorage.RegisterCallbacks(this); //Register default property callbacks
                    RibbonMenu.RegisterCallbacks(this);
                    BuiltInRibbonControl.RegisterCallbacks(this);
                }
                return _callbacks;
            }
        }

        /// <summary>
        /// The Office Ribbon.
        /// </summary>
        public OfficeRibbon OfficeRibbon
        {
            get { return _officeRibbon; }
            set { _officeRibbon = value; }
        }

        /// <summary>
        /// The built in ribbon control collection.
        /// </summary>
        public BuiltInRibbonControlsManager BuiltInRibbon
        {
            get { return _builtInRibbon; }
            set { _builtInRibbon = value; }
        }

        /// <summary>
        /// The application backstage
        /// </summary>
        public RibbonBackstage Backstage { get; private set; }

        /// <summary>
        /// The associated  <see cref="IRibbonUI"/>.
        /// </summary>
        public IRibbonUI RibbonUI
        {
            get { return _ribbonUI; }
            set { _ribbonUI = value; }
        }

        //Converts the final structure to XML
        public String GetXml()
        {
            StringBuilder sb = new StringBuilder();
            // The settings drop the XML declaration, so the returned text starts at customUI.
            XmlWriter writer = XmlWriter.Create(sb, CreateXmlWriterSettings());

            writer.WriteStartDocument();
            writer.WriteStartElement("customUI", XmlNamespace);

            // These names match the ones OfficeRibbon.RegisterCallbacks adds to the callback
            // table.
            writer.WriteAttributeString("onLoad", "Load");
            writer.WriteAttributeString("loadImage", "LoadImage");

            // Built-in commands come first, then the custom ribbon, then the backstage, but only
            // when it reports content; the built-in manager writes nothing if no commands were
            // added.
            BuiltInRibbon.WriteXml(writer);
            this.OfficeRibbon.WriteXml(writer);
            if(this.Backstage.ShouldWriteXml())
            {
                this.Backstage.WriteXml(writer);
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();

            // Flush pushes any buffered output into the StringBuilder before it is read.
            writer.Flush();

            return sb.ToString();
        }
        
        /// <summary>
        /// The application capabilities object.
        /// </summary>
        public OfficeAppCapabilities AppCapabilities
        {
            get { return _appCapabilities; }
        }

        /// <summary>
        /// The XML namespace for the customUI element.
        /// </summary>
        public String XmlNamespace
        {
            get { return _xmlNamespace; }
        }

        public RibbonExtension(OfficeAppCapabilities appCapabilities)
        {
            if(appCapabilities == null)
            {
                throw new ArgumentNullException("appCapabilities");
            }
            _appCapabilities = appCapabilities;
            // _appCapabilities must already be set, because the OfficeRibbon constructor reads
            // RibbonOfficeButtonSupport from it. While that constructor runs, OfficeRibbon is
            // still null here, so RibbonComponent does not auto-register the ribbon and the ribbon
            // registers itself.
            _officeRibbon = new OfficeRibbon(this);
            _builtInRibbon = new BuiltInRibbonControlsManager();
            this.Backstage = new RibbonBackstage(this);
            _xmlNamespace = GetXmlNamespace();
        }

        internal void AddCallback(RibbonMethodInfo methodInfo)
        {
            // Uses indexer assignment, so a later registration under the same name replaces the
            // earlier one.
            _callbacks[methodInfo.Name] = methodInfo;
        }

        /// <summary>
        /// A plain cast of args[index]: null args throws ArgumentNullException, a bad index throws
        /// IndexOutOfRangeException and a wrong type throws InvalidCastException.
        /// </summary>
        internal static TResult GetParameter<TResult>(Object[] args, Int32 index)
        {
            if(args == null)
            {
                throw new ArgumentNullException("args");
            }
            return (TResult) args[index];
        }
        
        private static XmlWriterSettings CreateXmlWriterSettings()
        {
            return new XmlWriterSettings()
            {
                Encoding = Encoding.UTF8,
                OmitXmlDeclaration = true
            };
        }
        
        //The magic - this is the delegate that gets associated with all the 
        //registered RibbonComponent callbacks.
        internal Object Invoke(RibbonComponentCallback callback, Object[] args)
        {

            // With no arguments nothing matches, and the method returns null.
            if (args != null && args.Length > 0)
            {
                //Result depends on the callback method that was called
                Object arg = args[0];
                
                IRibbonControl c = arg as IRibbonControl;

                if (c != null) //Control callback
                {

                    // The component is null when no registered or built-in component has that id;
                    // the callback decides what to do with that, and the built-in enabled
                    // callback, for example, returns true.
                    return callback(FindRibbonComponent(c), args);
                }


                // A non-empty string is treated as an image name; an empty one falls through to
                // the IRibbonUI test and ends with null.
                String imageName = arg as String;
                if (!String.IsNullOrEmpty(imageName))
                {
                    Object obj = _officeRibbon.RaiseLoadImageEvent(imageName);
                    // A null result and the sentinel itself both come back as NullImage, so this
                    // branch never returns null.
                    if (obj != null && obj != RibbonComponent.NullImage)
                    {
                        return obj;
                    }
                    else
                    {
                        return RibbonComponent.NullImage;
                    }
                }

                IRibbonUI ribbonUI = arg as IRibbonUI;
                if (ribbonUI != null) //OnLoad callback
                {
                    // Stores the UI object that RibbonComponent.PerformLayout and Invalidate later
                    // use to invalidate controls.
                    RibbonUI = ribbonUI;
                }
            }

            //No callbacks return a result in this case
            return null;
        }

        /// <summary>
        /// Components registered with the OfficeRibbon take priority; the built-in list is searched
        /// by idMso only when none of them matches.
        /// </summary>
        private BaseRibbonComponent FindRibbonComponent(IRibbonControl control)
        {
            BaseRibbonComponent brc = null;
            if(this.OfficeRibbon != null)
            {
                brc = this.OfficeRibbon.FindComponent(control);
            }
            
            if(brc == null)
            {
                brc = _builtInRibbon.FindComponent(control);
            }
            return brc;
        }
        
        /// <summary>
        /// For example, Version.Major 12 selects the 2006 customUI schema, and 14 selects the 2009
        /// one.
        /// </summary>
        private String GetXmlNamespace()
        {
            if(_appCapabilities.Version.Major <= 12)
            {
                return OFFICE_2007_NAMESPACE;
            }
            return OFFICE_2010_NAMESPACE;
        }

        #region IDisposable implementation

        /// <summary>
        /// Only the OfficeRibbon is disposed here; it in turn disposes every component registered
        /// with it.
        /// </summary>
        public void Dispose()
        {
            if (_officeRibbon != null)
            {
                _officeRibbon.Dispose();
            }
        }

        #endregion

        #region IReflect members

        //This class implements these members of IReflect in order to utilize 
        //reflection invocation model for Ribbon methods. 

        public FieldInfo GetField(String name, BindingFlags bindingAttr)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Field and property queries answer with empty arrays, while the other lookups throw
        /// NotSupportedException; only GetMethods and InvokeMember return callback data.
        /// </summary>
        public FieldInfo[] GetFields(BindingFlags bindingAttr)
        {
            return new FieldInfo[0];
        }

        public MemberInfo[] GetMember(String name, BindingFlags bindingAttr)
        {
            throw new NotSupportedException();
        }

        public MemberInfo[] GetMembers(BindingFlags bindingAttr)
        {
            throw new NotSupportedException();
        }

        public MethodInfo GetMethod(String name, BindingFlags bindingAttr)
        {
            throw new NotSupportedException();
        }

        public MethodInfo GetMethod(String name, BindingFlags bindingAttr,
            Binder binder, Type[] types, ParameterModifier[] modifiers)
        {
            throw new NotSupportedException();
        }

        public MethodInfo[] GetMethods(BindingFlags bindingAttr)
        {
            // Cached after the first call, so callbacks added later do not appear in the returned
            // array.
            if (_methodInfos == null)
            {
                _methodInfos = new RibbonMethodInfo[Callbacks.Count];
                Callbacks.Values.CopyTo(_methodInfos, 0);
            }
            return _methodInfos;
        }

        public PropertyInfo[] GetProperties(BindingFlags bindingAttr)
        {
            return new PropertyInfo[0];
        }

        public PropertyInfo GetProperty(String name, BindingFlags bindingAttr,
            Binder binder, Type returnType, Type[] types, ParameterModifier[] modifiers)
        {
            throw new NotSupportedException();
        }

        public PropertyInfo GetProperty(String name, BindingFlags bindingAttr)
        {
            throw new NotSupportedException();
        }

        public Object InvokeMember(String name, BindingFlags invokeAttr, Binder binder,
            Object target, Object[] args, ParameterModifier[] modifiers,
            System.Globalization.CultureInfo culture, String[] namedParameters)
        {
            RibbonMethodInfo methodInfo;
            // A name missing from the table throws ArgumentException instead of returning a value.
            if (!Callbacks.TryGetValue(name, out methodInfo))
            {
                throw new ArgumentException("Ribbon method not found - " + name);
            }
            try
            {
                return methodInfo.Invoke(target, invokeAttr, binder, args, culture);
            }
            catch(Exception ex)
            {
                // Any failure inside the callback is rewrapped, with its message in the new text
                // and the original as the inner exception.
                throw new TargetInvocationException("Ribbon exception thrown [" + ex.Message + "]", ex);
            }
        }

        public Type UnderlyingSystemType
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region IRibbonExtensibility members

        /// <summary>
        /// RibbonID is ignored, so every ribbon id the host asks about receives the same XML.
        /// </summary>
        public String GetCustomUI(String RibbonID)
        {
            return GetXml();
        }

        #endregion
    }
}
