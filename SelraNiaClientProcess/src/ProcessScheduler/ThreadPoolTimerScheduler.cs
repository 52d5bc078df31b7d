/*
 * Runs registered tasks from a single timer that first fires one minute after StartRestart and
 * then every minute. Each tick copies the task list under its lock, calls every due task's handler
 * in turn on the timer's thread, and sets the task's next run to the tick time plus its interval.
 * As a result, a 90-second interval runs roughly every two minutes. A static Interlocked flag lets
 * only one tick run at a time across all instances, and an overlapping tick returns at once. Stop
 * and StartRestart take the same flag to wait out a running tick.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SelraNia.Client.Common;
using SelraNia.Client.Process.Helpers;
using SelraNia.Client.Process.Interfaces;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.ProcessScheduler
{
    internal class ThreadPoolTimerScheduler : IScheduler
    {
        #region Private Members
        /// <summary>
        /// The one-minute first delay and one-minute period set the shortest gap between runs of
        /// any task.
        /// </summary>
        private readonly TimeSpan timerStartTick = new TimeSpan(0, 1, 0);
        private readonly TimeSpan timerInterval = new TimeSpan(0, 1, 0);

        #endregion Private Members

        private const int Idle = 0;
        /// <summary>
        /// Static, so it is shared by every instance: 1 while a tick, Stop or StartRestart holds
        /// it, Idle otherwise.
        /// </summary>
        private static int taskTimerExecuting;

        /// <summary>
        /// True on the thread that runs a tick, while it runs.
        /// </summary>
        [ThreadStatic]
        private static bool tickRunningHere;

        private Timer m_tasksTimer;

        private List<ScheduleDetails> taskList = new List<ScheduleDetails>();

        #region Task Timer

        private List<ScheduleDetails> GetTasksToBeExecute()
        {
            return taskList;
        }

        private void tasksTimer_Tick(object state)
        {
            TasksExecutor();
        }

        private void StopTasksTimer()
        {
            if (m_tasksTimer != null)
            {
                m_tasksTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private void TasksExecutor()
        {
            // Once the process is canceled, each tick stops the timer instead of running tasks; if
            // Change throws, the field is cleared.
            if (SelraNiaIpcProcess.Canceled)
            {
                try
                {
                    StopTasksTimer();
                }
                catch
                {
                    m_tasksTimer = null;
                }
                return;
            }

            // Skips this tick when a tick, Stop or StartRestart holds the flag; tasks that were
            // due wait for the next tick, a minute later.
            if (Interlocked.Exchange(ref taskTimerExecuting, 1) != Idle)
            {
                return;
            }
            tickRunningHere = true;

            // One timestamp covers the whole tick, so every task in it is compared and rescheduled
            // against the tick's start, not against when its own handler finished.
            var cDate = DateTime.Now;
            var taskName = "Not available";

            SelraNiaIpcProcess.SetCultureInfo();
            try
            {
                ScheduleDetails[] taskArray;
                lock (taskList)
                {
                    // The copy lets handlers call AddTask without altering the collection being
                    // iterated, and handlers run without the list lock held.
                    taskArray = taskList.ToArray();
                }
                foreach (var task in taskArray)
                {
                    taskName = task.ToString();

                    // A null NextExecuteTime counts as due.
                    if ((task.NextExecuteTime == null) || (cDate.CompareTo(task.NextExecuteTime) >= 0))
                    {
                        try
                        {
                            //Online tasks run only while the client is in ClientConnectionMode.Online, other tasks always run.
                            if (task.OnlineTask)
                            {
                                if (ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
                                {
                                    task.Handler(task.Args);
                                }
                            } else
                            {
                                task.Handler(task.Args);
                            }
                        }
                        catch (Exception e)
                        {
                            Log.ClientLog.Debug($"Error occurred on tasksTimer_Tick handler. Task name = {taskName ?? "NULL"}", e);
                        }
                        // Reached even when the handler threw or an online task was skipped, so
                        // such a task waits a full interval. For a task due at 10:00 with a
                        // 3-minute interval, a tick at 10:00:20 sets Last to 10:00 and Next to
                        // 10:03:20.
                        task.LastExecuteTime = task.NextExecuteTime ?? cDate;
                        task.NextExecuteTime = cDate.Add(task.Interval);
                    }
                }
            }
            finally
            {
                // Cleared before the flag is released, so a later Stop on a reused pool thread
                // still waits as usual.
                tickRunningHere = false;
                Interlocked.Exchange(ref taskTimerExecuting, Idle);
            }
        }

        private void StartRestart()
        {
            // Throws ApplicationException on an empty list, so tasks must be added before Start or
            // Restart.
            if (taskList.Count == 0)
            {
                throw new ApplicationException("Sheduler's task list is Empty.");
            }

            lock (this)
            {
                // The timer is created only once and reused after Stop; after Dispose the field is
                // null, so a new timer is built.
                if (m_tasksTimer == null)
                {
                    m_tasksTimer = new Timer(tasksTimer_Tick, null, timerStartTick, timerInterval);
                }
            }

            try
            {
                // Spins, resetting the timer on each pass, until it takes the flag from any
                // running tick. The final Change makes the next tick come one minute after this
                // call, and the finally block releases the flag.
                while (Interlocked.Exchange(ref taskTimerExecuting, 1) != Idle)
                {
                    m_tasksTimer.Change(timerStartTick, timerInterval);
                }
                m_tasksTimer.Change(timerStartTick, timerInterval);
            }
            catch (Exception e)
            {
                Log.ClientLog.Debug("Error occurred while trying to Stop tasksTimer_Tick handler.", e);
            }
            finally
            {
                Interlocked.Exchange(ref taskTimerExecuting, Idle);
            }
        }

        #endregion

        #region IScheduler Members

        public void Start()
        {
            StartRestart();
        }

        public void Restart()
        {
            StartRestart();
        }

        public void Stop()
        {
            if (m_tasksTimer != null)
            {
                try
                {
                    // Stops the timer, then waits until no tick holds the flag. A task that stops the
                    // scheduler from its own tick (a settings change) does not wait for itself.
                    m_tasksTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    while (!tickRunningHere && Interlocked.Exchange(ref taskTimerExecuting, 1) != Idle)
                    {
                        Thread.Yield();
                    }
                }
                catch (Exception e)
                {
                    Log.ClientLog.Debug("Error occurred while trying to Stop tasksTimer_Tick handler.", e);
                }
                finally
                {
                    // Releases the flag so ticks can run again, although the timer stays stopped
                    // until StartRestart changes it.
                    Interlocked.Exchange(ref taskTimerExecuting, Idle);
                }
            }
        }

        public void AddTask(ScheduleDetails sDetails)
        {
            lock (taskList)
            {
                taskList.Add(sDetails);
            }
        }

        public void RemoveTask(ScheduleDetails sDetails)
        {
            lock (taskList)
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Stop runs first so a tick in progress on another thread finishes before the timer is
            // disposed; setting the field to null lets a later Start create a new timer.
            Stop();

            if (m_tasksTimer != null)
            {
                m_tasksTimer.Dispose();
                m_tasksTimer = null;
            }
        }

        #endregion
    }
}
