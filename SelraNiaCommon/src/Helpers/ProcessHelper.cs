using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace SelraNia.Common.Helpers
{
   /// <summary>
   /// Finds and closes processes by name, limited to the caller's Windows session.
   /// </summary>
   public static class ProcessHelper
   {
      /// <summary>
      /// Includes only current process instance in current session. Single process instance per logged-in user (not desktop session).
      /// </summary>
      /// <param name="processName">Process name.</param>
      /// <returns>All process instances in current user (Windows login) session.</returns>
      public static Process[] GetProcessInstancesInCurrentSession(string processName)
      {
         // Only null is rejected; an empty name is passed on to Process.GetProcessesByName.
         if (processName == null)
         {
            throw new ArgumentNullException("processName");
         }

         // Names are given without the ".exe" extension, as Process.GetProcessesByName expects.
         Process[] processInstancesByName = Process.GetProcessesByName(processName);
         int currentSessionID = Process.GetCurrentProcess().SessionId;

         // if session is 0 it means desktop icons session.
         // Icons applications (shortcut double click) execute in sessions equal to logged-in user Id.
         // In other words, never process from desktop icon belongs to session ID 0.
         // For faster processing, if instance belongs to session 0 then simply return all processes with given name.
         if (currentSessionID == 0)
            return processInstancesByName;

         List<Process> processInstancesInCurrentSession = new List<Process>();
         for (int i = 0; i < processInstancesByName.Length; i++)
         {
            // Keeps only processes in the caller's session so that other logged-on users'
            // instances are not touched.
            if (processInstancesByName[i].SessionId == currentSessionID)
               processInstancesInCurrentSession.Add(processInstancesByName[i]);
         }

         return processInstancesInCurrentSession.ToArray();
      }

      /// <summary>
      /// Makes all processes with the given names within current user session to terminate their execution.
      /// </summary>
      /// <param name="processNames">Names of applications to terminate.</param>
      /// <param name="exitWaitTimeout">Number of seconds to wait on process termination.</param>
      /// <returns>True if all processes has exited.</returns>
      public static bool TerminateProcesses(string[] processNames, int exitWaitTimeout)
      {
         // A processNames array that is null throws NullReferenceException at the loop below;
         // exitWaitTimeout is in seconds and is converted to milliseconds for WaitForExit.
         if (exitWaitTimeout <= 0)
         {
            throw new ArgumentOutOfRangeException("exitWaitTimeout", "exitWaitTimeout must be positive.");
         }

         bool success = true;

         for (int i = 0; i < processNames.Length; i++)
         {
            Process[] runningProcesses = GetProcessInstancesInCurrentSession(processNames[i]);
            
            foreach (Process runningProcess in runningProcesses)
            {
               try
               {
                  if (runningProcess.Responding)
                  {
                     // process CloseMainWindows can sometimes fail to close
                     // trying to close it twice fixes this
                     List<IntPtr> visitedWindowHandles = new List<IntPtr>();

                     // Close requests are repeated while the process shows a new main window, such
                     // as a save prompt; the same handle coming back again stops the loop so it
                     // cannot spin forever.
                     while (!runningProcess.HasExited && runningProcess.MainWindowHandle != IntPtr.Zero)
                     {
                        if (visitedWindowHandles.Contains(runningProcess.MainWindowHandle))
                           break;
                        visitedWindowHandles.Add(runningProcess.MainWindowHandle);

                        runningProcess.CloseMainWindow();
                        runningProcess.Refresh();
                     }
                  }

                  // If unable to close from above then kill the process
                  if (!runningProcess.HasExited && !runningProcess.WaitForExit(exitWaitTimeout * 1000))
                  {
                     runningProcess.Kill();
                  }
               }
               catch (Exception)
               {
                  // ignore exceptions                        
               }
               finally
               {
                  // A process that refused to die, or threw on access, turns the overall result to
                  // false; HasExited can itself throw here, for example on access denied, which counts as not exited.
                  bool exited = false;
                  try { exited = runningProcess.HasExited; } catch (Exception) { }
                  success &= exited;

                  runningProcess.Close();
                  runningProcess.Dispose();
               }
            }
         }

         return success;
      }
   }
}
