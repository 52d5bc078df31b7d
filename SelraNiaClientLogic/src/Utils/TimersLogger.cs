/*
 * Times named steps: the constructor stamps a start mark under the logger's own name, Add stamps
 * each later step, and Log writes each step's seconds since the one before, plus the total.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Logging;


namespace SelraNia.Client.Logic.Utils
{
    public class TimersLogger
    {
        private string name;
        public Dictionary<string, DateTime> Timers { get { return timers; } }
        private Dictionary<string, DateTime> timers = new Dictionary<string, DateTime>();

        public TimersLogger(string name)
        {
            this.name = name;
            Add(name);
            
            
        }

        public void Add(string name)
        {
            // Dictionary.Add throws for a name already added, including the logger's own name.
            timers.Add(name, DateTime.Now);
        }

        public void Log()
        {
            SelraNia.Common.Logging.Log.ClientLog.Debug("Timers results for " + name + ":");
            DateTime firstTime = timers[name];
            DateTime prevTime = firstTime;
            // Dropping the start mark keeps it out of the loop; for example, marks at 0s, 1.5s and
            // 4s log 1.5 and 2.5.
            timers.Remove(name);
            foreach (var t in timers)
            {
                SelraNia.Common.Logging.Log.ClientLog.Debug(t.Key + ": " + Math.Round(t.Value.Subtract(prevTime).TotalSeconds,2));
                prevTime = t.Value;
            }
            SelraNia.Common.Logging.Log.ClientLog.Debug("Total time for " + name + ": " + Math.Round(DateTime.Now.Subtract(firstTime).TotalSeconds,2));
        }
    }
}
