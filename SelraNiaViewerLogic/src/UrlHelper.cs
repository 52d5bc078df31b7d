/*
 * Finds the viewer's settings file and reads the server URL and cache folder from it, caching both
 * in static properties. GetSelraNiaSettingsPath checks the executable folder, then AppData, then
 * the install folder that GetSelraNiaFolder reads from the registry. GetUrl and GetCachePath each
 * read one element through ReadKey and log what they found through Log.Modal. The settings lookup
 * and the registry read report errors in a message box, while the reading methods log them and
 * return what they have.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace SelraNia.Viewer.Logic
{
    public static class UrlHelper
    {
        /// <summary>
        /// Cached values; a null or empty value makes the next getter call read the settings file
        /// again, so assigning a value here skips the file.
        /// </summary>
        public static string Url { get; set; }
        public static string CachePath { get; set; }

        public static string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        public static string ABSettingsFileName = "ABSettings.xml";
        public static string ABViewerSettingsFileName = "ABViewerSettings.xml";

        public static string GetUrl()
        {
            try
            {
                if (string.IsNullOrEmpty(Url))
                {
                    var pluginPath = GetSelraNiaSettingsPath();
                    Log.Modal.Debug("GetUrl SelraNiaSettingsPath: " + pluginPath);
                    if (!string.IsNullOrEmpty(pluginPath))
                    {
                        Url = ReadKey(pluginPath, "SelraNiaToday");
                        // Adds a trailing slash so relative paths can be appended; for example
                        // "host/app" becomes "host/app/", while an empty value stays empty.
                        if (!string.IsNullOrEmpty(Url) && !Url.EndsWith("/"))
                            Url += "/";
                        Log.Modal.Debug("GetUrl Url: " + Url);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
            return Url;
        }

        public static string GetCachePath()
        {
            try
            {
                if (string.IsNullOrEmpty(CachePath))
                {
                    var pluginPath = GetSelraNiaSettingsPath();
                    Log.Modal.Debug("GetCachePath SelraNiaSettingsPath: " + pluginPath);
                    if (!string.IsNullOrEmpty(pluginPath))
                    {
                        CachePath = ReadKey(pluginPath, "ABViewerCacheFolder");
                        Log.Modal.Debug("GetCachePath CachePath: " + CachePath);
                    }

                    // Falls back to an ABViewer folder under ApplicationData when there is no
                    // settings file or the element is empty, so a path is returned unless an
                    // exception occurs first.
                    if (string.IsNullOrEmpty(CachePath))
                        CachePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ABViewer");
                }
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
            return CachePath;
        }

        private static string ReadKey(string path, string sTagName)
        {
            var sValue = "";
            try
            {
                var xmlDoc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities referenced by
                // the file.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(path);
                // GetElementsByTagName matches at any depth and only the first match is used; a
                // missing element or a failed load leaves the result empty.
                var nlResults = xmlDoc.GetElementsByTagName(sTagName);
                if (nlResults.Count > 0)
                    sValue = nlResults[0].InnerText;
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
            return sValue;
        }

        public static string GetSelraNiaFolder()
        {
            var abDirectory = "";
            try
            {
                //Default search
                var directory = "SOFTWARE\\SelraNia\\SelraNia";
                // The SOFTWARE path is tried before the WOW6432Node one; if a key exists but has
                // no InstallDir value, ToString throws, the catch shows a message box, and the
                // result stays empty.
                var key = Registry.LocalMachine.OpenSubKey(directory);
                if (key != null)
                    abDirectory = key.GetValue("InstallDir").ToString();
                else
                {
                    //Not found so look at SOFTWARE\WOW6432Node\
                    directory = "SOFTWARE\\WOW6432Node\\SelraNia\\SelraNia";
                    key = Registry.LocalMachine.OpenSubKey(directory);
                    if (key != null)
                        abDirectory = key.GetValue("InstallDir").ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("ABViewer - Error in " + MethodBase.GetCurrentMethod().Name + " \r\nError:" + ex);
            }
            return abDirectory;
        }

        /// <summary>
        /// Same files as Log.GetSelraNiaSettingsPath, but AppData is checked before the install
        /// folder. When both files exist, the two methods return different paths.
        /// </summary>
        public static string GetSelraNiaSettingsPath()
        {
            var settingsPath = "";
            try
            {
                var abViewerSettingsPath = BaseDir + ABViewerSettingsFileName;
                if (File.Exists(abViewerSettingsPath))
                {
                    settingsPath = abViewerSettingsPath;
                }
                else
                {
                    var abSettingsAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                                @"\SelraNia\" + ABSettingsFileName;
                    if (File.Exists(abSettingsAppDataPath))
                    {
                        settingsPath = abSettingsAppDataPath;
                    }
                    else
                    {
                        // Checked last here; GetSelraNiaFolder may show its own message box on
                        // registry errors before this File.Exists runs.
                        var abSettingsFolderPath = GetSelraNiaFolder() + ABSettingsFileName;
                        if (File.Exists(abSettingsFolderPath))
                        {
                            settingsPath = abSettingsFolderPath;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("ABViewer - Error in " + MethodBase.GetCurrentMethod().Name + " \r\nError:" + ex);
            }
            return settingsPath;
        }
    }
}
