/*
 * Starts the Windows Forms application on an STA thread and runs frmMain with the command-line
 * arguments.
 */
namespace SelraNia.Client.Utilities.SupportTool
{
    using System;
    using System.Windows.Forms;

    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Must run before the first window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain(args));
        }
    }
}
