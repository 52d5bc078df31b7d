// Stand-in for Add-in Express's add-in module (AddinExpress.MSO: ADXAddinModule, ADXOutlookAppEvents and the
// enums the module sets). The host connects the module as Office connects a COM add-in, through
// IDTExtensibility2: OnConnection hands it the host application, OnStartupComplete raises AddinStartupComplete
// and lets its Outlook forms managers show their forms for the active explorer.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);

    public enum ADXOfficeHostApp
    {
        ohaExcel = 1, ohaWord = 2, ohaOutlook = 4, ohaPowerPoint = 8
    }

    public class ADXAddinModule : Component, IDTExtensibility2
    {
        /// <summary>The forms managers whose owner this module is (ADXOlFormsManager.SetOwner).</summary>
        internal readonly List<AddinExpress.OL.ADXOlFormsManager> FormsManagers = new List<AddinExpress.OL.ADXOlFormsManager>();

        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        /// <summary>The module last made in this process.</summary>
        public static ADXAddinModule CurrentInstance { get; private set; }

        /// <summary>The host's application object, set on connection.</summary>
        public object HostApplication { get; private set; }
        public string AddinName { get; set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }

        public event ADXEvents_EventHandler AddinStartupComplete;

        /// <summary>The container of the module's components; a module overrides it.</summary>
        public virtual IContainer GetContainer()
        {
            return null;
        }

        public virtual void UninstallControls() { }

        /// <summary>Registers the add-in class with Outlook (its ProgId under the current user's Outlook add-ins, loaded at startup).</summary>
        public static void ADXRegister(Type t)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AddinKey(t)))
            {
                key.SetValue("FriendlyName", t.Name);
                key.SetValue("LoadBehavior", 3);
            }
        }

        public static void ADXUnregister(Type t)
        {
            Registry.CurrentUser.DeleteSubKeyTree(AddinKey(t), false);
        }

        private static string AddinKey(Type t)
        {
            object[] progIds = t.GetCustomAttributes(typeof(ProgIdAttribute), false);
            string progId = progIds.Length > 0 ? ((ProgIdAttribute)progIds[0]).Value : t.FullName;
            return @"Software\Microsoft\Office\Outlook\Addins\" + progId;
        }

        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            HostApplication = Application;
        }

        /// <summary>Raises AddinStartupComplete, then lets the forms managers show their forms for the active explorer.</summary>
        public void OnStartupComplete(ref Array custom)
        {
            ADXEvents_EventHandler handler = AddinStartupComplete;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            foreach (AddinExpress.OL.ADXOlFormsManager manager in FormsManagers)
            {
                manager.Connect(HostApplication);
            }
        }

        public void OnBeginShutdown(ref Array custom) { }

        /// <summary>Closes the forms and lets go of the host.</summary>
        public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
        {
            foreach (AddinExpress.OL.ADXOlFormsManager manager in FormsManagers)
            {
                manager.Disconnect();
            }
            HostApplication = null;
        }

        public void OnAddInsUpdate(ref Array custom) { }
    }

    /// <summary>The component that raises Outlook's application events to the module (the module handles none here).</summary>
    public class ADXOutlookAppEvents : Component
    {
        public ADXOutlookAppEvents(IContainer container)
        {
            container.Add(this);
        }
    }
}
