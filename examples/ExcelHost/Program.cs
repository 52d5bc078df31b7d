// Plays Excel's part for the SelraNia Excel add-in (007), and no more: opens a workbook exported from a
// SelraNia report in the NetOffice stand-in, connects the add-in as Excel does (OnConnection with its COM
// add-in object, GetCustomUI, the ribbon's onLoad, OnStartupComplete) and clicks the ribbon buttons named
// on the command line by their ids. The add-in's dialogs and messages are answered by the user.
using System;
using System.Linq;
using System.Xml.Linq;
using Extensibility;
using COMAddIn = Microsoft.Office.Core.COMAddIn;
using NetOffice.ExcelApi;
using NetOffice.OfficeApi;
using SelraNia.Office.ExcelAddin;

namespace ExcelHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: ExcelHost <exported workbook> [<button id> ...]");
                return 2;
            }

            Application excel = new Application();
            Workbook workbook = excel.Workbooks.Open(args[0]);
            Addin addin = new Addin();
            COMAddIn comAddIn = new COMAddIn("SelraNia.Office.Excel");
            Array custom = new object[0];
            ((IDTExtensibility2)addin).OnConnection(excel, ext_ConnectMode.ext_cm_Startup, comAddIn, ref custom);
            XDocument ribbonXml = XDocument.Parse(addin.GetCustomUI("Microsoft.Excel.Workbook"));
            Ribbon ribbon = new Ribbon();
            addin.RibbonLoaded(ribbon);
            ((IDTExtensibility2)addin).OnStartupComplete(ref custom);
            Console.WriteLine("Opened " + workbook.FullName + "; add-in object: " + comAddIn.Object.GetType().Name);

            foreach (string id in args.Skip(1).DefaultIfEmpty("StartSelraNia"))
            {
                XElement button = ribbonXml.Descendants().FirstOrDefault(e => (string)e.Attribute("id") == id);
                if (button == null)
                {
                    Console.WriteLine(id + ": no such button");
                    continue;
                }

                // A button can be clicked when its group is visible and it is enabled.
                Control control = new Control(id);
                if (!addin.GetVisible(new Control((string)button.Parent.Attribute("id"))) || (button.Attribute("getEnabled") != null && !addin.GetEnabled(control)))
                {
                    Console.WriteLine(id + ": not available");
                    continue;
                }

                if (id == "Delegate")
                {
                    addin.OnActionToggle(control, !addin.GetPressed(control));
                }
                else
                {
                    addin.OnAction(control);
                }
                Console.WriteLine(id + ": clicked; started: " + addin.IsStarted() + ", active tab: " + ribbon.ActiveTab);
            }

            ((IDTExtensibility2)addin).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            return 0;
        }

        /// <summary>The ribbon as Excel shows it: the tab it activated and how often it was redrawn.</summary>
        private sealed class Ribbon : IRibbonUI
        {
            public string ActiveTab { get; private set; }

            public int Invalidations { get; private set; }

            public void Invalidate()
            {
                Invalidations++;
            }

            public void InvalidateControl(string ControlID)
            {
                Invalidations++;
            }

            public void ActivateTab(string ControlID)
            {
                ActiveTab = ControlID;
            }
        }

        private sealed class Control : IRibbonControl
        {
            public Control(string id)
            {
                Id = id;
            }

            public string Id { get; private set; }

            public object Context
            {
                get { return null; }
            }

            public string Tag
            {
                get { return null; }
            }
        }
    }
}
