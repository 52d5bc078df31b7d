using System;
using System.IO;
using SelraNia.Common.Logging;
using System.Data;
using System.Data.Common;
using System.Xml.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.Utils;


namespace SelraNia.Client.Common.Utils
{
    /// <summary>
    /// Writes datasets as XML under %AppData%\SelraNia\TraceFiles when the client settings flag is
    /// on.
    /// </summary>
    public class TraceHelper
    {
        // default path
        private readonly static string m_FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SelraNia\TraceFiles\");

        // full default enable file path
        private readonly static string m_enableTraceFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SelraNia\EnableTracing.txt");

        /// <summary>
        /// The flag lives in client settings, not in the EnableTracing.txt path that is also
        /// declared here.
        /// </summary>
        public static bool EnableTracing
        {
            get
            {
                // read the flag from settings file
                return IpcProxyHelper.ClientSettings.System.EnableTracing;
            }
            set
            {
                // write the flag to settings file
                IpcProxyHelper.ClientSettings.System.EnableTracing = value;
            }

        }

        public static void SaveDataSetToXML(DataSet i_DataSet)
        {
            SaveDataSetToXML(i_DataSet, TracingDirection.None);
        }

        /// <summary>
        /// Does nothing when tracing is off. Write failures are logged and not thrown.
        /// </summary>
        public static void SaveDataSetToXML(DataSet i_DataSet,
                                            TracingDirection i_TraceDirection)
        {
            if (EnableTracing)
            {
                if (i_DataSet != null)
                {
                    try
                    {
                        string FileName = CreateFileName(i_DataSet, i_TraceDirection);
                        i_DataSet.WriteXml(FileName);
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("Could not save DataSet to a file", ex);
                    }
                }
                else
                {
                    Log.ClientLog.Error("DataSet is EMPTY ");
                }
            }
        }

        /// <summary>
        /// Creates the new filename for writing the dataset to a file.
        /// </summary>
        /// <param name="i_DataSet"></param>
        /// <param name="i_TraceDirection"></param>
        /// <returns></returns>
        private static string CreateFileName(DataSet i_DataSet,
                                             TracingDirection i_TraceDirection)
        {
            string FileName = string.Empty;

            string l_DataSetName = i_DataSet.GetType().Name;
            // Removes "/" and ":" from the date and time for file names, e.g. 13:05:07.1234567
            // becomes "130507.1234567". Separators in other cultures, such as ".", are kept.
            string l_Date = DateTime.Now.Date.ToShortDateString().Replace("/", "").ToString();
            string l_Time = DateTime.Now.TimeOfDay.ToString().Replace(":", "").ToString();

            // Create the File Name
            FileName =m_FilePath;                 
            if (i_TraceDirection.Equals(TracingDirection.None))
            {
                // Note that the tracing direction informationis not added to the file name in case no direction is set
                FileName = string.Format("{0}{1}_{2}_{3}.xml",
                                                m_FilePath,
                                                l_DataSetName, l_Date, l_Time);
            }
            else
            {
                FileName = string.Format("{0}{1}_{2}_{3}_{4}.xml",
                                                m_FilePath,
                                                l_DataSetName, l_Date, l_Time,
                                                i_TraceDirection.ToString());
            }

            string logMsg = "The file EnableTracing.txt exists in Appdata\\SelraNia- trace mode is enabled, saving " + FileName;
            Log.ClientLog.Info(logMsg);

            // Creates the trace folder on first use, because WriteXml does not create missing
            // directories.
            if (!Directory.Exists(m_FilePath))
            {
                Directory.CreateDirectory(m_FilePath);
            }
            return FileName;
        }
    }
}
