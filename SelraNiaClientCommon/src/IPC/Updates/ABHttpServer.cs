/*
 * Serves GET requests by streaming files from the installation directory, SetupOptions.InstallDir,
 * into the response. The request URL is appended to that directory and resolved to a full path.
 * Paths that resolve outside the directory are refused. Every failure is logged and nothing is
 * written back. POST requests only write the URL to the console and read the body.
 */
using System;
using System.Xml.XPath;
using System.IO;
using SelraNia.Client.Common.Utils;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.IPC.Updates
{
    public class ABHttpServer : HttpServer
    {
        public ABHttpServer(int port)
            : base(port)
        {
        }

        public override void handleGETRequest(HttpProcessor p)
        {
            try
            {
                string installationPath = SetupOptions.InstallDir;
                if (Directory.Exists(installationPath))
                {
                    // GetFullPath collapses ".." segments. For example, C:\App plus /../x.txt
                    // resolves to C:\x.txt, which the next check rejects.
                    string requestedPath = Path.GetFullPath(installationPath + p.http_url);
                    if (!IsWithinDirectory(installationPath, requestedPath))
                    {
                        Log.ClientLog.Error("AB Server - Cant load resource from " + p.http_url);
                        return;
                    }

                    // A missing file makes File.Open throw, and the outer catch logs it.
                    // FileShare.Read lets other readers open the file at the same time.
                    using (Stream fs = File.Open(requestedPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        CopyStream(fs, p.outputStream.BaseStream);
                        // The response is flushed so the bytes leave before the processor finishes
                        // the connection.
                        p.outputStream.BaseStream.Flush();
                    }
                }
                else
                {
                    Log.ClientLog.Error("AB Server - Cant load resource from " + p.http_url);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("AB Server - error in loading resource from " + p.http_url, ex);
            }
        }

        public override void handlePOSTRequest(HttpProcessor p, StreamReader inputData)
        {
            Console.WriteLine("POST request: {0}", p.http_url);
            String data = inputData.ReadToEnd();

        }

        #region Private helpers

        private static bool IsWithinDirectory(string baseDir, string fullPath)
        {
            // The trailing separator keeps a sibling folder from matching. For example, base
            // C:\App becomes C:\App\, so C:\AppData\x fails the test. The comparison ignores case.
            string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[32768];
            int len;
            // Read returns 0 only at end of stream; each pass writes just the bytes read, up to
            // 32768.
            while ((len = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, len);
            }
        }

        #endregion
    }
}
