using System;
using System.Linq;
using System.Windows.Forms;

namespace SelraNia.Client.Utilities.Launcher
{
    static class Program
    {
        private const string DiagOnlySwitch = "/diag";

        /// <summary>
        /// SelraNia.Client.Utilities.Launcher.exe outlook|winword [/diag] [arguments of the application]:
        /// shows the troubleshooter, runs its checks and diagnostics, then starts the application
        /// (with /diag it only shows the results).
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Tests tests = new Tests();
            tests.SetApplicationValues(args[0]);
            tests.DiagOnly = args.Contains(DiagOnlySwitch);
            tests.ApplicationArgs = args.Skip(1).Where(arg => arg != DiagOnlySwitch).ToArray();
            // The diagnostics report to the window through Invoke, so it has to exist first.
            tests.Show();
            tests.Test();
            if (!tests.Aborted && !tests.IsDisposed)
            {
                Application.Run(tests);
            }
        }
    }
}
