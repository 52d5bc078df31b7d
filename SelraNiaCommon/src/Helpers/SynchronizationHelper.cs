using System;
using System.Threading;
using System.Diagnostics;

namespace SelraNia.Common.Helpers
{
   /// <summary>
   /// Use this class to centralize our synchronization helper methods.
   /// </summary>
   public static class SynchronizationHelper
   {
      /// <summary>
      /// Local\ limits the kernel object name to the current Windows session; Global\ makes it
      /// visible across all sessions.
      /// </summary>
      private const string LOCAL_MUTEX_PREFIX = "Local\\";
      private const string GLOBAL_MUTEX_PREFIX = "Global\\";
      /// <summary>
      /// Every mutex name is built from this fixed base, so processes that must share a mutex have
      /// to agree on it exactly.
      /// </summary>
      private const string BASE_MUTEX_NAME = "SelraNia.9332EC80-879C-4C62-BE3E-9499FFBBAAE8";

      /// <summary>
      /// Event names get no session prefix, unlike mutex names.
      /// </summary>
      private const string BASE_EVENT_NAME = "SelraNia.AAD39072-8C23-4434-93E7-B45905D16F18";

      /// <summary>
      /// Retrieves the full name of the mutex corresponding to the given <see cref="ABMutex"/> enum value. 
      /// If globalToAllSessions is true, Global\ prefix will be used, meaning mutex is visible to all Windows sessions (all users),
      /// otherwise Local\ prefix will be used, making mutex visible only within the session it was created in.
      /// </summary>
      /// <param name="abMutex">ABMutex enum value</param>
      /// <param name="globalToAllSessions">true if name should be specific for all users (all Windows sessions), false for local session only</param>
      /// <returns>Full mutex name.</returns>
      public static string GetMutexName(ABMutex abMutex, bool globalToAllSessions)
      {
         // The enum member name becomes the final name segment, so renaming a member changes the
         // system name and breaks matching with processes built from the old name.
         string mutexServiceName = abMutex.ToString();
         string sessionPrefix = SynchronizationHelper.LOCAL_MUTEX_PREFIX;
         if (globalToAllSessions)
            sessionPrefix = SynchronizationHelper.GLOBAL_MUTEX_PREFIX;

         return sessionPrefix + SynchronizationHelper.BASE_MUTEX_NAME + "." + mutexServiceName;
      }

      /// <summary>
      /// Allows the caller to wait for a given system mutex and not be blocked forever.
      /// </summary>
      /// <param name="abMutex">The <see cref="ABMutex"/> enum value of the mutex to wait on.</param>
      /// <param name="waitTimeout">The amount of time to wait on the mutex before timing-out.</param>
      /// <returns>The result of the wait operation.</returns>
      /// <exception cref="System.ArgumentException">Thrown when timeout is negative.</exception>
      /// <remarks>
      /// If the caller needs to wait-forever on a mutex (this is currently not recommended) 
      /// they need to do that by using the appropriate <see cref="System.Threading.Mutex"/> API.
      /// </remarks>
      public static MutexWaitResult WaitOnABMutex(ABMutex abMutex, int waitTimeout)
      {
         // Always uses the session-local name; a mutex created under the Global\ name will not be
         // found and gives MutexDoesNotExist.
         string mutexSystemName = GetMutexName(abMutex, false);
         return WaitOnSystemMutex(mutexSystemName, waitTimeout);
      }

      /// <summary>
      /// Allows the caller to wait for a given system mutex and not be blocked forever.
      /// </summary>
      /// <param name="mutexName">The system name of the mutex to wait on.</param>
      /// <param name="waitTimeout">The amount of time to wait on the mutex before timing-out.</param>
      /// <returns>The result of the wait operation.</returns>
      /// <exception cref="System.ArgumentNullException">Thrown when mutexName or event name argument is empty.</exception>
      /// <exception cref="System.ArgumentException">Thrown when timeout is negative.</exception>
      /// <remarks>
      /// If the caller needs to wait-forever on a mutex (this is currently not recommended) 
      /// they need to do that by using the appropriate <see cref="System.Threading.Mutex"/> API.
      /// </remarks>
      public static MutexWaitResult WaitOnSystemMutex(string mutexName, int waitTimeout)
      {
         // The parameter names passed to these exceptions ("name", "timeout") do not match the
         // actual argument names.
         if (String.IsNullOrEmpty(mutexName))
            throw new ArgumentNullException("name");

         // Zero is rejected along with negatives, so a wait always lasts at least one second.
         if (waitTimeout <= 0)
            throw new ArgumentOutOfRangeException("timeout", "Timeout must be positive.");

         MutexWaitResult result = new MutexWaitResult();
         Mutex mutex = null;

         try
         {
            // Opens the mutex only with the Synchronize right, which is enough to wait on it; the
            // mutex must already exist because this method never creates one.
            mutex = Mutex.OpenExisting(mutexName, System.Security.AccessControl.MutexRights.Synchronize);
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // waitTimeout is taken as seconds, so 30 means a wait of up to 30 seconds.
            bool successful = mutex.WaitOne(TimeSpan.FromSeconds(waitTimeout), false);
            sw.Stop();

            result.WaitTime = sw.Elapsed;
            if (successful)
            {
               // The mutex is released straight away: the call only waits until the current owner
               // lets go and does not keep ownership.
               mutex.ReleaseMutex();
               result.Status = MutexWaitStatus.Waited;
            }
            else
            {
               result.TimedOut = true;
               result.Status = MutexWaitStatus.TimedOut;
            }
         }
         catch (WaitHandleCannotBeOpenedException)
         {
            // A missing mutex is reported through Status rather than thrown, so callers must check
            // Status and not just TimedOut.
            result.Status = MutexWaitStatus.MutexDoesNotExist;
         }
         catch (AbandonedMutexException)
         {
            // A mutex left behind by an owner that exited without releasing it is reported as
            // MutexAbandoned. The stopwatch time is not recorded on this path.
            if (mutex != null)
               mutex.ReleaseMutex();
            result.Status = MutexWaitStatus.MutexAbandoned;
         }
         catch (ObjectDisposedException)
         {
            result.Status = MutexWaitStatus.MutexDisposed;
         }

         return result;
      }

      /// <summary>
      /// Retrieves the name of the event corresponding to the given <see cref="ABEvent"/> enum value.
      /// </summary>
      /// <param name="abEvent">ABEvent enum value</param>
      /// <returns>Event name.</returns>
      public static string GetEventName(ABEvent abEvent)
      {
         // For example, a member named X gives the base name followed by ".X".
         return String.Format("{0}.{1}", SynchronizationHelper.BASE_EVENT_NAME, abEvent.ToString());
      }

   }


   /// <summary>
   /// This object encapsulates the result of a WaitOnSystemMutex call.
   /// </summary>
   public class MutexWaitResult
   {
      /// <summary>
      /// Status returned by WaitOnSystemMutex call
      /// </summary>
      public MutexWaitStatus Status;

      /// <summary>
      /// Time it takes WaitOnSystemMutex to return since called
      /// </summary>
      public TimeSpan WaitTime;

      /// <summary>
      /// Flag indicating whether WaitOnSystemMutex call had timed-out
      /// </summary>
      public Boolean TimedOut;

      /// <summary>
      /// By default the status is Waited with zero time, so any caller that ignores Status sees
      /// success.
      /// </summary>
      public MutexWaitResult()
      {
         this.Status = MutexWaitStatus.Waited;
         this.WaitTime = TimeSpan.Zero;
         this.TimedOut = false;
      }
   }
}
