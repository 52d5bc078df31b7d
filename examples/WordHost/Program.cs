// Host example for the SelraNia Word add-in (022): this program does Word's part and no more.
// It starts the Word stand-in with a document (some text, a table and a document variable), loads the
// add-in through its COM entry points (IDTExtensibility2), asks it for its ribbon
// (IRibbonExtensibility.GetCustomUI), then makes the ribbon callbacks Word would make for the controls named on
// the command line (through the add-in's IReflect). At the end it prints the document's text, tables and
// variables.
//
// Usage: WordHost [--list] [<control>[=<item>] ...]
//   <control>  a ribbon control, by id or by label; the controls are listed by --list
//   =<item>    for a drop-down or gallery: the item to choose, by id or by label
// The add-in needs an Aspose.Words licence to start its Word 2007 host extender, and that licence can't be
// had: loading stops there (the add-in logs it), the add-in gives no ribbon, and this program says so.
// Word finds the add-in installed: HKLM\Software\SelraNia\SelraNia\InstallDir names the install folder, whose
// ABSettings.XML holds the add-in's log settings. This program makes one for its run, logging the add-in's
// warnings and errors to the console, and puts the previous install folder back at the end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Win32;
using SelraNia.Document.Office.WordAddin;
using Word = Microsoft.Office.Interop.Word;

namespace WordHost
{
    internal static class Program
    {
        private const string InstallKey = @"Software\SelraNia\SelraNia";

        private const string LogSettings =
            "<ABSettings><log4net><appender name='console' type='log4net.Appender.ConsoleAppender'>" +
            "<layout type='log4net.Layout.PatternLayout'><conversionPattern value='Add-in log: %level %message %exception{message}%newline'/></layout>" +
            "</appender><root><level value='WARN'/><appender-ref ref='console'/></root></log4net></ABSettings>";

        [STAThread]
        private static int Main(string[] args)
        {
            string installDir = Path.Combine(Path.GetTempPath(), "WordHost-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(installDir);
            File.WriteAllText(Path.Combine(installDir, "ABSettings.XML"), LogSettings);
            object previousInstallDir;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                previousInstallDir = key.GetValue("InstallDir");
                key.SetValue("InstallDir", installDir);
            }

            try
            {
                return Run(args);
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
                {
                    if (previousInstallDir != null)
                        key.SetValue("InstallDir", previousInstallDir);
                    else
                        key.DeleteValue("InstallDir", false);
                }

                Directory.Delete(installDir, true);
            }
        }

        private static int Run(string[] args)
        {
            bool list = args.Contains("--list");

            Word.Application word = new Word.Application();
            Word.Document document = word.Documents.Add();
            document.Content.Text = "Weekly meeting\rAction items:\r";
            document.Tables.Add(document.Paragraphs[3].Range, 2, 2);
            document.Tables[1].Cell(1, 1).Range.Text = "Task";
            document.Tables[1].Cell(1, 2).Range.Text = "Owner";
            document.Variables.Add("Meeting", "Weekly meeting");

            Connect addIn = new Connect();
            COMAddIn addInInstance = new COMAddIn("SelraNia.WordAddin.Connect");
            Array custom = new object[0];
            addIn.OnConnection(word, Extensibility.ext_ConnectMode.ext_cm_Startup, addInInstance, ref custom);
            addIn.OnStartupComplete(ref custom);
            // The add-in hands Word its utility object only once its host extender and logic are made.
            Console.WriteLine(addInInstance.Object == null
                ? "The add-in did not start (its log above says why); it gave Word no utility object."
                : "Add-in utilities: " + addInInstance.Object.GetType().Name);

            string xml = null;
            try
            {
                xml = addIn.GetCustomUI("Microsoft.Word.Document");
            }
            catch (Exception ex)
            {
                Console.WriteLine("The add-in gave no ribbon: {0}: {1}", ex.GetType().Name, ex.Message);
            }

            if (xml != null)
            {
                Ribbon ribbon = new Ribbon(addIn, XDocument.Parse(xml), document);
                ribbon.Load();
                if (list)
                {
                    ribbon.List();
                }

                foreach (string control in args.Where(a => !a.StartsWith("--", StringComparison.Ordinal)))
                {
                    string[] parts = control.Split(new[] { '=' }, 2);
                    try
                    {
                        ribbon.Invoke(parts[0], parts.Length > 1 ? parts[1] : null);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Control '{0}' failed: {1}", parts[0], ex.Message);
                    }

                    Application.DoEvents();
                }
            }

            Print(document);
            addIn.OnDisconnection(Extensibility.ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            return xml == null ? 1 : 0;
        }

        private static void Print(Word.Document document)
        {
            // The text around the tables; each table stands as [Table n] and is printed after it.
            Console.WriteLine("Text:");
            string text = string.Empty;
            int position = 0;
            for (int t = 1; t <= document.Tables.Count; t++)
            {
                text += document.Range(position, document.Tables[t].Range.Start).Text + "[Table " + t + "]\r";
                position = document.Tables[t].Range.End;
            }

            text += document.Range(position, document.Content.End).Text;
            foreach (string paragraph in text.TrimEnd('\r').Split('\r'))
            {
                Console.WriteLine("  " + paragraph);
            }

            for (int t = 1; t <= document.Tables.Count; t++)
            {
                Word.Table table = document.Tables[t];
                Console.WriteLine("Table {0}:", t);
                for (int r = 1; r <= table.Rows.Count; r++)
                {
                    List<string> cells = new List<string>();
                    for (int c = 1; c <= table.Rows[r].Cells.Count; c++)
                    {
                        cells.Add(table.Cell(r, c).Range.Text.TrimEnd('\r', '\a'));
                    }

                    Console.WriteLine("  " + string.Join(" | ", cells));
                }
            }

            Console.WriteLine("Variables:");
            foreach (Word.Variable variable in document.Variables)
            {
                Console.WriteLine("  {0} = {1}", variable.Name, variable.Value);
            }
        }

        /// <summary>The add-in's ribbon as Word shows it: its controls and their callbacks.</summary>
        private sealed class Ribbon : IRibbonUI
        {
            private static readonly XNamespace[] Namespaces =
            {
                "http://schemas.microsoft.com/office/2009/07/customui",
                "http://schemas.microsoft.com/office/2006/01/customui"
            };

            private readonly IReflect _addIn;
            private readonly XDocument _xml;
            private readonly object _context;

            internal Ribbon(IReflect addIn, XDocument xml, object context)
            {
                _addIn = addIn;
                _xml = xml;
                _context = context;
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
                    Console.WriteLine("Control: {0} {1} \"{2}\"", element.Name.LocalName, (string)element.Attribute("id"), Label(element));
                }
            }

            /// <summary>
            /// Makes the control's action callback: a button's onAction, or for a drop-down or gallery the
            /// onAction with the chosen item's id and index.
            /// </summary>
            internal void Invoke(string name, string itemName)
            {
                XElement element = Controls().FirstOrDefault(e => (string)e.Attribute("id") == name)
                                   ?? Controls().FirstOrDefault(e => string.Equals(Label(e), name, StringComparison.OrdinalIgnoreCase));
                string onAction = element == null ? null : (string)element.Attribute("onAction");
                if (onAction == null)
                {
                    Console.WriteLine("No control '{0}' with an action.", name);
                    return;
                }

                Control control = new Control((string)element.Attribute("id"), _context);
                Console.WriteLine("Invoke: {0} \"{1}\"", control.Id, Label(element));
                if (element.Name.LocalName == "button" || element.Name.LocalName == "toggleButton")
                {
                    Call(onAction, control);
                    return;
                }

                int count = Convert.ToInt32(Call((string)element.Attribute("getItemCount"), control));
                for (int i = 0; i < count; i++)
                {
                    string id = (string)Call((string)element.Attribute("getItemID"), control, i);
                    string label = (string)Call((string)element.Attribute("getItemLabel"), control, i);
                    if (itemName == null || itemName == id || string.Equals(itemName, label, StringComparison.OrdinalIgnoreCase))
                    {
                        Call(onAction, control, id, i);
                        return;
                    }
                }

                Console.WriteLine("Control '{0}' has no item '{1}'.", name, itemName);
            }

            private IEnumerable<XElement> Controls()
            {
                return _xml.Descendants().Where(e => Namespaces.Contains(e.Name.Namespace) && e.Attribute("id") != null);
            }

            private string Label(XElement element)
            {
                string getLabel = (string)element.Attribute("getLabel");
                return (string)element.Attribute("label")
                       ?? (getLabel == null ? null : Call(getLabel, new Control((string)element.Attribute("id"), _context)) as string) ?? "";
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

        /// <summary>The control a ribbon callback is made for; its context is the document.</summary>
        private sealed class Control : IRibbonControl
        {
            internal Control(string id, object context)
            {
                Id = id;
                Context = context;
            }

            public string Id { get; private set; }

            public object Context { get; private set; }

            public string Tag
            {
                get { return null; }
            }
        }
    }
}
