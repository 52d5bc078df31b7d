/*
 * Times a block of code used in a using statement: the constructor starts a Stopwatch, and Dispose
 * stops it and writes the name and elapsed milliseconds to Trace.
 */
using System;
using System.Diagnostics;

namespace SelraNia.Client.Logic.Utils
{
    internal class ABStopWatch : IDisposable
    {
        private string name = null;
        private Stopwatch stopWatch;

        public ABStopWatch(string name)
        {
            this.name = name;
            this.stopWatch = new Stopwatch();
            this.stopWatch.Start();
        }

        /// <summary>
        /// The time is written only when Dispose runs; calling it again writes the total again.
        /// </summary>
        public void Dispose()
        {
            this.stopWatch.Stop();
            Trace.WriteLine(string.Format("Method: {0} , Total time: {1}ms", this.name, this.stopWatch.ElapsedMilliseconds));
        }
    }

}
