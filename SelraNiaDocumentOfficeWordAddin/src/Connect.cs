namespace SelraNia.Document.Office.WordAddin
{
    using SelraNia.Common.Helpers;
    using SelraNia.Common.Logging;
    using Logic;
    using Office.Word.Factory;
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using SelraNia.Common.Config;
    using Microsoft.Office.Core;

    /// <summary>
    /// Connect Class
    /// </summary>
    [GuidAttribute("19CDBFFA-FD81-4827-A97F-D5099E2B2CB7")]
    [ProgId("SelraNia.WordAddin.Connect")]
    public class Connect : Microsoft.Office.Core.IRibbonExtensibility, System.Reflection.IReflect, Extensibility.IDTExtensibility2
    {
        /// <summary>
        /// The host extender
        /// </summary>
        Document.Common.Interfaces.Host.IHostExtender m_hostExtender;

        /// <summary>
        /// The add-in logic.
        /// </summary>
        Document.Common.Interfaces.Logics.IAddinLogic m_addinLogic;

        /// <summary>
        /// The Application Object provided by Word Applicaiton
        /// </summary>
        private object applicationObject;

        /// <summary>
        /// The Add-in Instance
        /// </summary>
        private object addInInstance;

        static bool m_loadStarted;


        #region Private Methods

        /// <summary>
        /// Load the SelraNia Add-in
        /// </summary>
        private void Load()
        {
            try
            {
                // Text rendering can only be switched before the first Windows Forms control
                // exists, so if another add-in in the process already created one, this is logged
                // as a warning and loading goes on.
                try
                {
                    // Set Compatible Rendering False.
                    // This must called before any controls instantiate.
                    Application.SetCompatibleTextRenderingDefault(false);
                }
                catch (System.InvalidOperationException ex)
                {
                    Log.ClientLog.Warn(ex.Message);
                }
                
                // The global handlers are attached before the extender and logic are built, so
                // failures during their creation are logged too.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                Application.EnableVisualStyles();

                m_hostExtender = WordFactory.GetWordExtender(this.applicationObject);
                m_addinLogic = AddinLogicFactory.CreateAddinLogic(m_hostExtender);

                // The utility object needs the add-in logic, so it must be created after the logic
                // and before the logic's own Load.
                CreateUtilityObject();

                // Loads the Add-in
                this.m_addinLogic.Load();                
            }
            catch (System.Exception ex)
            {
                // Any load failure is only logged, so the host keeps running with the add-in
                // partly loaded; the fields assigned below may then still be null.
                Log.ClientLog.Error("Error while loading the Word add-in.", ex);                
            }
        }

        /// <summary>
        /// Creates the utility object.
        /// </summary>
        private void CreateUtilityObject()
        {
            AddInUtilities addInUtilities = new AddInUtilities(this.m_addinLogic);
            COMAddIn comAddIn = (COMAddIn)this.addInInstance;
            // Assigning COMAddIn.Object exposes the utilities to other add-ins through the host's
            // COM add-in collection.
            comAddIn.Object = addInUtilities;
        }

        /// <summary>
        /// Unload the SelraNia Add-in
        /// </summary>        
        private void Unload()
        {
            // The logic is null when loading failed before it was created or when this instance
            // was refused as a duplicate, and there is then nothing to unload.
            if (m_addinLogic != null)
            {
                m_addinLogic.Unload();
            }
        }

            #endregion


        #region IRibbonExtensibility Members

        /// <summary>
        /// Geting the ribbon XmL.
        /// </summary>
        /// <param name="RibbonID">The ribbon ID.</param>
        /// <returns></returns>
        public string GetCustomUI(string RibbonID)
        {
            // The ribbon layout comes from the add-in logic, so this depends on Load having
            // created it; if loading failed, the field is null and this call throws.
            return this.m_addinLogic.HostApplication.UIExtension.GetXml();
        }

        #endregion


        #region IReflect Members

        /// <summary>
        /// Every IReflect member passes the call on to the host extender's reflection invoker, so
        /// late-bound calls made on this object reach that invoker instead of this class.
        /// </summary>
        public FieldInfo GetField(string name, BindingFlags bindingAttr)
        {
            return this.m_hostExtender.ReflectionInvoker.GetField(name, bindingAttr);
        }

        public FieldInfo[] GetFields(BindingFlags bindingAttr)
        {
            return this.m_hostExtender.ReflectionInvoker.GetFields(bindingAttr);
        }

        public MemberInfo[] GetMember(string name, BindingFlags bindingAttr)
        {
            return this.m_hostExtender.ReflectionInvoker.GetMember(name, bindingAttr);
        }

        public MemberInfo[] GetMembers(BindingFlags bindingAttr)
        {
            return this.m_hostExtender.ReflectionInvoker.GetMembers(bindingAttr);
        }

        public MethodInfo GetMethod(string name, BindingFlags bindingAttr)
        {
            return this.m_hostExtender.ReflectionInvoker.GetMethod(name, bindingAttr);
        }

        public MethodInfo GetMethod(string name, BindingFlags bindingAttr, Binder binder, Type[] types, ParameterModifier[] modifiers)
        {
            return this.m_hostExtender.ReflectionInvoker.GetMethod(name, bindingAttr, binder, types, modifiers);
        }

        public MethodInfo[] GetMethods(BindingFlags bindingAttr)
        {
            return this.m_hostExtender.ReflectionInvoker.GetMethods(bindingAttr);
        }

        public PropertyInfo[] GetProperties(BindingFlags bindingAttr)
        {
            return this.m_hostExtender.ReflectionInvoker.GetProperties(bindingAttr);
        }

        public PropertyInfo GetProperty(string name, BindingFlags bindingAttr, Binder binder, Type returnType, Type[] types, ParameterModifier[] modifiers)
        {
            return this.m_hostExtender.ReflectionInvoker.GetProperty(name, bindingAttr, binder,
            returnType, types, modifiers);
        }

        public PropertyInfo GetProperty(string name, BindingFlags bindingAttr)
        {
            return this.m_hostExtender.ReflectionInvoker.GetProperty(name, bindingAttr);
        }

        public object InvokeMember(string name, BindingFlags invokeAttr, Binder binder, object target, object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] namedParameters)
        {
            try
            {
                // Failures of late-bound calls are logged and turned into a null result so no
                // exception crosses the COM boundary back to the caller.
                return this.m_hostExtender.ReflectionInvoker.InvokeMember(name,
                  invokeAttr, binder, target, args, modifiers, culture, namedParameters);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex.Message, ex);
                return null;
            }
        }

        public Type UnderlyingSystemType
        {
            get { return this.m_hostExtender.ReflectionInvoker.UnderlyingSystemType; }
        }

        #endregion


        #region Global Handler

        /// <summary>
        /// Handler for UnHandler Exceptions. These occur in background threads
        /// </summary>        
        /// <param name="sender">The sender.</param>
        /// <param name="e">Exception thrown</param>
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string exceptionDetail;
            // The exception object need not derive from Exception, so any other thrown object is
            // logged by its type and its string form.
            Exception ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                exceptionDetail = ex.ToString();
            }
            else
            {                
                exceptionDetail = string.Format(" Non CLS compliant exception: Type={0}, String={1}", e.ExceptionObject.GetType(), e.ExceptionObject);
            }
            // This handler only logs; it cannot stop the process from ending after an unhandled
            // exception.
            SelraNia.Common.Logging.Log.ClientLog.Fatal("Fatal Error Occured >>>>>CurrentDomain_UnhandledException" + Environment.NewLine + exceptionDetail);
                   
        }

        /// <summary>
        /// Handler for UnHandler Exceptions. These occur in main thread
        /// </summary>        
        /// <param name="sender">The sender.</param>
        /// <param name="e">Exception thrown</param>
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {            
            // Once this handler is attached, UI thread exceptions are logged here instead of
            // bringing up the default Windows Forms error dialog.
            SelraNia.Common.Logging.Log.ClientLog.Fatal("Fatal Error Occured >>>>>Application_ThreadException" + Environment.NewLine, e.Exception);                   
        }

        #endregion


        #region Implementation of IDTExtensibility2

        /// <summary>
        /// Implements the OnConnection method of the IDTExtensibility2 interface.
        /// Receives notification that the Add-in is being loaded.
        /// </summary>
        /// <param name="application"> The object that is being hosted.</param>
        /// <param name="connectMode">Describes how the Add-in is being loaded.</param>
        /// <param name="addInInst">Object that represents this Add-in.</param>
        /// <param name="custom">A platform-specific Add-in information</param>
        public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            
            // The flag is static, so a second Connect instance in the same process, such as one
            // from a duplicate registry entry, returns here and never loads twice.
            if(m_loadStarted)
            {
                Log.ClientLog.Warn("Duplicate add-in configuration detected. Make sure only one instance of the add-in is configured in the registry.");
                return;
            }
            // This is set before the flag and before Load, so it is in place before any factory
            // below runs.
            APIManager.AssemblyName = "SelraNia.Client.Logic";
            // The flag is set before Load, so even a failed load blocks any later connection
            // attempt.
            m_loadStarted = true;
            this.applicationObject = application;
            this.addInInstance = addInInst;
            this.Load();
        }
        
       
        /// <summary>
        /// Receives notification that the Add-in is being unloaded.
        /// </summary>
        /// <param name="disconnectMode"></param>
        /// <param name="custom"></param>
        public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref Array custom)
        {
            this.Unload();
        }

        /// <summary>
        /// Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
        /// Receives notification that the collection of Add-ins has changed.
        /// </summary>
        /// <param name="custom">
        /// An array containing the global custom extensibility data for the host 
        /// application at the time that the Add-in's OnAddInsUpdate method is invoked.
        /// </param>
        public void OnAddInsUpdate(ref Array custom)
        {
            // Not using this event.
        }

        /// <summary>
        /// Implements the OnStartupComplete method of the IDTExtensibility2 interface.
        /// Receives notification that the host application has completed loading.
        /// </summary>
        /// <param name="custom">
        /// An array containing the global custom extensibility data for the host 
        /// application at the time that the Add-in's OnStartupComplete method is invoked.
        /// </param>
        public void OnStartupComplete(ref Array custom)
        {
            // Not using this event.
        }

        /// <summary>
        /// Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
        /// Receives notification that the host application is being unloaded.
        /// </summary>
        /// <param name="custom">
        /// An array containing the global custom extensibility data for the host 
        /// application at the time that the Add-in's OnBeginShutdown method is invoked.
        /// </param>
        public void OnBeginShutdown(ref Array custom)
        {
            // Not using this event.
        }       
        #endregion


        #region COM registration methods

        /// <summary>
        /// Registers the Add-in Dll with COM.
        /// </summary>
        /// <param name="t"></param>
        [ComRegisterFunction]
        public static void Register(Type t)
        {
            // The Type argument is ignored; the add-in's Word registration is handed over entirely
            // to the helper.
            RegistrationHelper.RegisterWordAddIns(false);
        }

        /// <summary>
        /// Unregisters the Add-in from COM.
        /// </summary>
        /// <param name="t"></param>
        [ComUnregisterFunction]
        public static void Unregister(Type t)
        {
            RegistrationHelper.UnregisterWordAddIns();
        }

        #endregion
    }
}
