// Stands in for the SelraNia server: starts the stand-in, an ASP.NET application (this folder, with
// the AB/*.asmx services, AB/*.svc and Dashboard/DataHandler/DataHandler.ashx) served over
// HttpListener on 127.0.0.1 and the port of the "Port" setting (SelraNiaServer.exe.config) or --port.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using System.Web.Hosting;

namespace SelraNia.Server
{
    /// <summary>
    /// Starts the server: <c>mono bin/SelraNiaServer.exe [--port N] [--data FILE]</c>.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = int.Parse(Option(args, "--port", "Port", "8090"));
            string address = Option(args, "--address", "Address", "127.0.0.1");
            string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), ".."));
            string dataFile = Path.Combine(root, Option(args, "--data", "DataFile", "App_Data/SelraNiaServer.xml"));
            string seedFile = Path.Combine(root, Option(args, "--seed", "SeedFile", "data/seed.xml"));

            // The report fields (ReportHelper: %CommonProgramFiles%\SelraNia\Report\Fields.xml) that the build puts beside the program.
            if (Environment.GetEnvironmentVariable("CommonProgramFiles") == null)
            {
                Environment.SetEnvironmentVariable("CommonProgramFiles", Path.GetDirectoryName(typeof(Program).Assembly.Location));
            }
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
            host.Start(dataFile, seedFile, Option(args, "--integrated-login", "IntegratedLogin", string.Empty));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://" + address + ":" + port + "/");
            listener.Start();
            Console.WriteLine("SelraNia server stand-in: http://{0}:{1}/AB/ (data {2})", address, port, dataFile);

            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(Serve, new object[] { host, context });
            }
            return 0;
        }

        private static void Serve(object state)
        {
            object[] args = (object[])state;
            HttpListenerContext context = (HttpListenerContext)args[1];
            try
            {
                ((Host)args[0]).Process(new ListenerBridge(context));
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// A command-line option, else the setting of that name, else the default.
        /// </summary>
        private static string Option(string[] args, string option, string setting, string defaultValue)
        {
            int i = Array.IndexOf(args, option);
            if (i >= 0 && i + 1 < args.Length)
            {
                return args[i + 1];
            }
            return ConfigurationManager.AppSettings[setting] ?? defaultValue;
        }
    }
}
