// Host example for the SelraNia Outlook add-in (011): this program does Outlook's part and no more.
// It starts the Outlook stand-in, loads the add-in through its COM entry points (IDTExtensibility2),
// asks it for the explorer ribbon (IRibbonExtensibility.GetCustomUI), shows the ActionBox folder, and
// then makes the ribbon callbacks Outlook would make for the control named on the command line (through
// the add-in's IReflect). At the end it prints the SelraNia folders with their items, and the windows
// that are open.
//
// Usage: OutlookHost [--list] [--ok] [--choose <entry>] [--wait <seconds>] [--select <subject>] [<control>[=<item>] ...]
//   <control>  a ribbon control, by id, label or screen tip ("Refresh", "__id12", "New Task"); --list lists them;
//              a disabled one is not invoked, as in Outlook ("Disabled: <id> <label>")
//   =<item>    for a drop-down or gallery: the item to choose, by id or by label ("Status=Open")
//   --select   selects the item with this subject in the ActionBox folders (alone, as a click does), in order with the controls
//   --wait     seconds to let the add-in work after each step (default 5), and on while a server sync is busy
//   --ok       the user confirms a dialog with its OK button instead of closing it
//   --choose   the user first chooses this entry in the dialog's list that holds it
// A window the add-in opens is listed ("Window: <title> (<class>)"); a modal one is then closed (or confirmed). Each folder
// lists the items its current view shows (a filter chosen on the ribbon narrows it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Interop.Redemption;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Office.OutlookAddIn;
using OutlookApplication = Microsoft.Office.Interop.Outlook.Application;

namespace OutlookHost
{
    internal static class Program
    {
        private const string PS_PUBLIC_STRINGS = "{00020329-0000-0000-C000-000000000046}";
        private const int PT_UNICODE = 0x1F;

        private static TimeSpan s_wait = TimeSpan.FromSeconds(5);
        private static bool s_ok;
        private static string s_choice;
        private static readonly HashSet<Form> s_seenWindows = new HashSet<Form>();

        [STAThread]
        private static int Main(string[] args)
        {
            bool list = false;
            List<string> controls = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--list": list = true; break;
                    case "--ok": s_ok = true; break;
                    case "--choose": s_choice = args[++i]; break;
                    // In order with the buttons: an item a button brings can be selected after it.
                    case "--select": controls.Add("--select=" + args[++i]); break;
                    case "--wait": s_wait = TimeSpan.FromSeconds(double.Parse(args[++i], CultureInfo.InvariantCulture)); break;
                    default: controls.Add(args[i]); break;
                }
            }

            // Outlook's main thread runs a message loop; the add-in posts its work to it.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            OutlookApplication outlook = new OutlookApplication();
            NameSpace session = outlook.GetNamespace("MAPI");
            Explorer explorer = outlook.Explorers.Add(session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
            explorer.Display();

            Connector addIn = new Connector();
            Array custom = new object[0];
            addIn.OnConnection(outlook, Extensibility.ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
            addIn.OnStartupComplete(ref custom);

            string xml = addIn.GetCustomUI("Microsoft.Outlook.Explorer");
            if (xml == null)
            {
                Console.WriteLine("The add-in gave no ribbon.");
                return 1;
            }
            Ribbon ribbon = new Ribbon(addIn, XDocument.Parse(xml), explorer);
            ribbon.Load();
            Pump();

            // The user opens the SelraNia folders.
            MAPIFolder actionBox = FindFolder(session.DefaultStore.GetRootFolder(), "ActionBox");
            if (actionBox == null)
            {
                Console.WriteLine("No ActionBox folder.");
                return 1;
            }
            Outlook(() => explorer.SelectFolder(actionBox));
            Pump();

            if (list)
            {
                ribbon.List();
            }

            // A window the add-in opens is listed; a modal one is closed, as the user would close it.
            System.Windows.Forms.Timer windows = new System.Windows.Forms.Timer { Interval = (int)s_wait.TotalMilliseconds };
            windows.Tick += (sender, e) => ListWindows(true);
            windows.Start();
            foreach (string control in controls)
            {
                string[] parts = control.Split(new[] { '=' }, 2);
                if (parts[0] == "--select")
                {
                    object item = FindItem(actionBox, parts[1]);
                    if (item == null)
                    {
                        Console.WriteLine("No item '{0}'.", parts[1]);
                        return 1;
                    }
                    Outlook(() => explorer.SelectFolder((MAPIFolder)((_MailItem)item).Parent));
                    // A click selects the item alone.
                    Outlook(() => explorer.ClearSelection());
                    Outlook(() => explorer.AddToSelection(item));
                }
                else if (!ribbon.Invoke(parts[0], parts.Length > 1 ? parts[1] : null))
                {
                    return 1;
                }
                Pump();
            }
            windows.Stop();
            ListWindows(false);

            PrintFolder(actionBox, "");

            addIn.OnBeginShutdown(ref custom);
            addIn.OnDisconnection(Extensibility.ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            outlook.Quit();
            return 0;
        }

        /// <summary>
        /// Does what the user does in Outlook's window. Outlook raises its events to the add-in and
        /// carries on whatever the add-in's handlers do; a failure is printed.
        /// </summary>
        private static void Outlook(System.Action action)
        {
            try
            {
                action();
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Add-in event handler failed: {0}", ex.Message);
            }
        }

        private static void ListWindows(bool closeDialogs)
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
            {
                if (s_seenWindows.Add(form))
                {
                    Console.WriteLine("Window: {0} ({1})", form.Text, form.GetType().Name);
                }
                if (closeDialogs && form.Modal)
                {
                    ListBox list = Descendants(form).OfType<ListBox>().FirstOrDefault(l => s_choice != null && l.Items.Contains(s_choice));
                    if (list != null)
                    {
                        list.SelectedItem = s_choice;
                    }
                    Button ok = s_ok ? form.Controls.Find("btnOK", true).OfType<Button>().FirstOrDefault() : null;
                    if (ok != null)
                    {
                        ok.PerformClick();
                    }
                    else
                    {
                        form.Close();
                    }
                }
            }
        }

        private static IEnumerable<System.Windows.Forms.Control> Descendants(System.Windows.Forms.Control parent)
        {
            return parent.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        /// <summary>
        /// Lets Outlook's message loop run while the add-in works, and on while its progress dialog
        /// (a server sync) is busy, for a minute at most.
        /// </summary>
        private static void Pump()
        {
            DateTime end = DateTime.Now + s_wait;
            while (DateTime.Now < end || (DateTime.Now < end.AddMinutes(1)
                   && System.Windows.Forms.Application.OpenForms.OfType<MultiProgressDialog>().Any(d => d.IsBusy)))
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static MAPIFolder FindFolder(MAPIFolder parent, string name)
        {
            foreach (MAPIFolder folder in parent.Folders)
            {
                if (folder.Name == name)
                {
                    return folder;
                }
            }
            return null;
        }

        private static object FindItem(MAPIFolder folder, string subject)
        {
            foreach (object item in folder.Items)
            {
                if (item is _MailItem && ((_MailItem)item).Subject == subject)
                {
                    return item;
                }
            }
            foreach (MAPIFolder child in folder.Folders)
            {
                object item = FindItem(child, subject);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Prints a folder, the SelraNia items its current view shows (with their type and the user's
        /// status) and its sub folders.
        /// </summary>
        private static void PrintFolder(MAPIFolder folder, string indent)
        {
            Items items = folder.Items;
            string filter = (string)XDocument.Parse(folder.CurrentView.XML).Descendants("filter").Select(f => f.Value).FirstOrDefault();
            if (!string.IsNullOrEmpty(filter))
            {
                items = items.Restrict("@SQL=" + filter);
            }
            Console.WriteLine("{0}{1}/ ({2} items{3})", indent, folder.Name, items.Count,
                string.IsNullOrEmpty(filter) ? "" : " shown of " + folder.Items.Count);
            MAPIUtils utils = new MAPIUtilsClass();
            foreach (object item in items)
            {
                _MailItem mail = item as _MailItem;
                if (mail == null)
                {
                    continue;
                }
                Console.WriteLine("{0}  {1}{2} [{3}, {4}]", indent, mail.UnRead ? "*" : "", mail.Subject,
                    NamedProperty(utils, mail, "TypeCaption"), NamedProperty(utils, mail, "UserStatusCaption"));
            }
            foreach (MAPIFolder child in folder.Folders)
            {
                PrintFolder(child, indent + "  ");
            }
        }

        private static string NamedProperty(MAPIUtils utils, _MailItem mail, string name)
        {
            int id = utils.GetIDsFromNames(mail.MAPIOBJECT, PS_PUBLIC_STRINGS, name, false);
            return id == 0 ? "" : Convert.ToString(utils.HrGetOneProp(mail.MAPIOBJECT, id | PT_UNICODE));
        }

        /// <summary>The explorer ribbon as Outlook holds it: its customUI XML and the callbacks it makes.</summary>
        private sealed class Ribbon : IRibbonUI
        {
            private static readonly XNamespace[] Namespaces =
            {
                "http://schemas.microsoft.com/office/2009/07/customui",
                "http://schemas.microsoft.com/office/2006/01/customui"
            };

            private readonly IReflect _addIn;
            private readonly XDocument _xml;
            private readonly Explorer _explorer;

            internal Ribbon(IReflect addIn, XDocument xml, Explorer explorer)
            {
                _addIn = addIn;
                _xml = xml;
                _explorer = explorer;
            }

            /// <summary>Calls the customUI onLoad callback with this ribbon.</summary>
            internal void Load()
            {
                string onLoad = (string)_xml.Root.Attribute("onLoad");
                if (onLoad != null)
                {
                    Call(onLoad, this);
                }
            }

            internal void List()
            {
                foreach (XElement element in Controls())
                {
                    string id = (string)element.Attribute("id");
                    Console.WriteLine("Control: {0} {1} \"{2}\"{3}", element.Name.LocalName, id, Label(element),
                        Equals(Get(element, "getEnabled"), false) ? " (disabled)" : "");
                }
            }

            /// <summary>
            /// Makes the control's action callback: a button's onAction, or for a drop-down or gallery
            /// the onAction with the chosen item's id and index.
            /// </summary>
            internal bool Invoke(string name, string itemName)
            {
                XElement element = Controls().FirstOrDefault(e => (string)e.Attribute("id") == name)
                                   ?? Actionable().FirstOrDefault(e => string.Equals(Label(e), name, StringComparison.OrdinalIgnoreCase))
                                   ?? Actionable().FirstOrDefault(e => string.Equals(Get(e, "getScreentip") as string, name, StringComparison.OrdinalIgnoreCase));
                if (element == null)
                {
                    Console.WriteLine("No control '{0}'.", name);
                    return false;
                }
                string onAction = (string)element.Attribute("onAction");
                if (onAction == null)
                {
                    Console.WriteLine("Control '{0}' has no action.", name);
                    return false;
                }

                Control control = new Control((string)element.Attribute("id"), _explorer);
                // Outlook makes no callback for a disabled control: the user's click does nothing.
                if (Equals(Get(element, "getEnabled"), false))
                {
                    Console.WriteLine("Disabled: {0} \"{1}\"", control.Id, Label(element));
                    return true;
                }
                Console.WriteLine("Invoke: {0} \"{1}\"", control.Id, Label(element));
                if (element.Name.LocalName == "button" || element.Name.LocalName == "toggleButton")
                {
                    Call(onAction, control);
                    return true;
                }

                int count = Convert.ToInt32(Call((string)element.Attribute("getItemCount"), control));
                for (int i = 0; i < count; i++)
                {
                    string id = (string)Call((string)element.Attribute("getItemID"), control, i);
                    string label = (string)Call((string)element.Attribute("getItemLabel"), control, i);
                    if (itemName == null || itemName == id || string.Equals(itemName, label, StringComparison.OrdinalIgnoreCase))
                    {
                        Call(onAction, control, id, i);
                        return true;
                    }
                }
                Console.WriteLine("Control '{0}' has no item '{1}'.", name, itemName);
                return false;
            }

            private IEnumerable<XElement> Controls()
            {
                return _xml.Descendants().Where(e => Namespaces.Contains(e.Name.Namespace) && e.Attribute("id") != null);
            }

            /// <summary>The controls, those with an action first (a backstage group and its button share a label).</summary>
            private IEnumerable<XElement> Actionable()
            {
                return Controls().OrderBy(e => e.Attribute("onAction") == null);
            }

            private string Label(XElement element)
            {
                return (string)element.Attribute("label") ?? Get(element, "getLabel") as string ?? "";
            }

            private object Get(XElement element, string callback)
            {
                string name = (string)element.Attribute(callback);
                return name == null ? null : Call(name, new Control((string)element.Attribute("id"), _explorer));
            }

            private object Call(string callback, params object[] args)
            {
                return _addIn.InvokeMember(callback, BindingFlags.InvokeMethod, null, _addIn, args, null, CultureInfo.InvariantCulture, null);
            }

            public void InvalidateControl(string ControlID)
            {
            }

            public void ActivateTab(string ControlID)
            {
            }
        }

        /// <summary>The control a ribbon callback is made for; its context is the explorer window.</summary>
        private sealed class Control : IRibbonControl
        {
            internal Control(string id, object context)
            {
                Id = id;
                Context = context;
            }

            public string Id { get; private set; }
            public object Context { get; private set; }
            public string Tag { get { return null; } }
        }
    }
}
