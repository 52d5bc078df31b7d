using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace SelraNia.Client.Process.Helpers
{
    public sealed class ProcessHelper
    {
        public static void RestartProcess()
        {
            string currentPath = Assembly.GetExecutingAssembly().Location;
            string currentFolder = Path.GetDirectoryName(currentPath);
            string currentName = Path.GetFileName(currentPath);
            string batPath = Path.GetTempFileName() + ".bat";

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("taskkill /im \"{0}\" /f\r\n", currentName);
            sb.AppendFormat("call \"{0}\"\r\n", currentPath);
            sb.AppendFormat("del \"{0}\" /q\r\n", batPath);

            File.WriteAllText(batPath, sb.ToString());
            ProcessStartInfo info = new ProcessStartInfo(batPath);
            info.WindowStyle = ProcessWindowStyle.Hidden;

            System.Diagnostics.Process.Start(info);
        }
    }
}
