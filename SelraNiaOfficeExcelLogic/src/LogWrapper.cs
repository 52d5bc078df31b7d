using System;
using SelraNia.Common.Logging;

namespace SelraNia.Office.Excel.Logic
{
    /// <summary>
    /// The Excel add-in's log: writes to the client log; errors sent to the system also go to the
    /// SelraNia system log.
    /// </summary>
    public class LogWrapper
    {
        public void Debug(string message)
        {
            Log.ClientLog.Debug(message);
        }

        public void Debug(string message, Exception ex)
        {
            Log.ClientLog.Debug(message, ex);
        }

        public void Info(string message)
        {
            Log.ClientLog.Info(message);
        }

        public void Info(string message, Exception ex)
        {
            Log.ClientLog.Info(message, ex);
        }

        public void Error(Exception ex, bool sendToSystem = false)
        {
            Error(ex.Message, ex, sendToSystem);
        }

        public void Error(string message, bool sendToSystem = false)
        {
            Error(message, null, sendToSystem);
        }

        public void Error(string message, Exception ex, bool sendToSystem = false)
        {
            Log.ClientLog.Error(message, ex);
            if (sendToSystem)
            {
                Log.GetLog().Error(message, ex);
            }
        }
    }
}
