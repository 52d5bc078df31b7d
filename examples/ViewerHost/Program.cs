// Host example for the SelraNia viewer add-in (024): this program does Outlook's and Add-in Express's part and
// no more. It starts the Outlook stand-in, loads the add-in module as Add-in Express does (IDTExtensibility2:
// OnConnection, OnStartupComplete), switches the explorer to ActionBox\AB Today so that the forms manager shows
// the dashboard pane there, and prints the dashboard's URL (from ABViewerSettings.xml beside the program).
// Given an item and one of its attachments on the server, it then does what the dashboard page and its user
// do: the page opens the attachment (DownloadForViewer), the user saves it in the temp folder, edits it, saves
// the item (the page calls OnAfterSaveItem) and chooses to replace the attachment, which the add-in uploads to
// the server's DataHandler.ashx. Every window the add-in opens is answered and printed.
//
// Usage: ViewerHost [--wait <seconds>] [<docID> <attachID> [<delegateID>]]
//   --wait     seconds to let the add-in work after each step (default 2)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EO.WebBrowser;
using EO.WinForm;
using Microsoft.Office.Interop.Outlook;
using SelraNia.Viewer.ViewerAddin;
using OutlookApplication = Microsoft.Office.Interop.Outlook.Application;

namespace ViewerHost
{
    internal static class Program
    {
        private static TimeSpan s_wait = TimeSpan.FromSeconds(2);

        [STAThread]
        private static int Main(string[] args)
        {
            List<string> ids = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--wait")
                    s_wait = TimeSpan.FromSeconds(double.Parse(args[++i], CultureInfo.InvariantCulture));
                else
                    ids.Add(args[i]);
            }

            OutlookApplication outlook = new OutlookApplication();
            NameSpace session = outlook.GetNamespace("MAPI");
            Explorer explorer = outlook.Explorers.Add(session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
            explorer.Display();

            // Add-in Express loads the module into Outlook.
            AddinModule module = new AddinModule();
            Array custom = new object[0];
            module.OnConnection(outlook, Extensibility.ext_ConnectMode.ext_cm_Startup, null, ref custom);
            module.OnStartupComplete(ref custom);

            // The user opens the dashboard folder.
            MAPIFolder today = session.DefaultStore.GetRootFolder().Folders["ActionBox"].Folders["AB Today"];
            explorer.SelectFolder(today);
            Pump();
            ADXOlForm1 pane = System.Windows.Forms.Application.OpenForms.OfType<ADXOlForm1>().FirstOrDefault(f => f.Visible);
            if (pane == null)
            {
                Console.WriteLine("No dashboard pane on {0}.", today.FolderPath);
                return 1;
            }
            WebView page = pane.Controls.OfType<WebControl>().First(c => c.WebView != null).WebView;
            Console.WriteLine("Pane on {0}: {1}", today.FolderPath, page.Url);

            if (ids.Count >= 2)
            {
                string docID = ids[0], attachID = ids[1], delegateID = ids.Count > 2 ? ids[2] : "0";
                System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 200 };
                user.Tick += (s, e) => AnswerDialogs();
                user.Start();

                page.ExtInvoke("DownloadForViewer", "DataHandler/DataHandler.ashx?Key=GetAttachment&AttachID=" + attachID, docID, attachID, "");
                Pump();
                if (s_saved != null)
                {
                    File.AppendAllText(s_saved, Environment.NewLine + "Edited in ViewerHost " + DateTime.Now);
                    Console.WriteLine("Edited {0}", s_saved);
                    Pump();
                    page.ExtInvoke("OnAfterSaveItem", docID, delegateID, "en");
                    Pump();
                }
                user.Dispose();
            }

            module.OnBeginShutdown(ref custom);
            module.OnDisconnection(Extensibility.ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            outlook.Quit();
            return 0;
        }

        private static string s_saved;

        /// <summary>
        /// The user's part in the add-in's windows: a save dialog saves under its suggested name in the temp
        /// folder (replacing a file of that name), the modified-attachments dialog replaces the attachment (its
        /// default), a message box is closed.
        /// </summary>
        private static void AnswerDialogs()
        {
            // The newest window is the one waiting for the user.
            Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
            if (form != null)
            {
                List<Control> controls = AllControls(form).ToList();
                ComboBox fileName = controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.Text.Length > 0);
                Button save = controls.OfType<Button>().FirstOrDefault(b => b.Text == "Save");
                Button ok = controls.OfType<Button>().FirstOrDefault(b => (b.Text == "OK" || b.Text == "Yes") && b.Visible);
                if (fileName != null && save != null)
                {
                    fileName.Text = s_saved = Path.Combine(Path.GetTempPath(), fileName.Text);
                    Console.WriteLine("Saving the attachment as {0}", s_saved);
                    save.PerformClick();
                }
                else if (ok != null)
                {
                    Console.WriteLine("Window '{0}' ({1}): {2}", form.Text, form.GetType().Name, ok.Text);
                    ok.PerformClick();
                }
            }
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in AllControls(control))
                    yield return child;
            }
        }

        /// <summary>Lets Outlook's message loop run while the add-in works.</summary>
        private static void Pump()
        {
            DateTime end = DateTime.Now + s_wait;
            while (DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
