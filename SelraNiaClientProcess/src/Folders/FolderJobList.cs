/*
 * Process-wide queue of folder jobs that a background thread runs against the server. The queue
 * survives restarts through a binary backup file. Add puts a job in the list under _locker and
 * signals _resetEvent. The worker thread, started by setting Enabled, wakes on that signal or when
 * the connection changes to Connected. Each round it runs one user's batch, removes the finished
 * jobs, and writes the backup at most once per _backupInterval. The constructor restores the list
 * from the file and falls back to an empty list if that fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.IPC.Updates;
using SelraNia.Client.API;
using SelraNia.Client.Process.Services;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

using log4net.Core;

namespace SelraNia.Client.Process.Folders
{
  public class FolderJobList
  {
    /// <summary>
    /// Guards _jobList for every add, remove, copy and batch collection.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object _locker = new object();

    // It should be a singleton that's created once and stays alive till the end of the process.
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly FolderJobList _instance = new FolderJobList();

    private const int BACKUP_HOURS = 0;
    private const int BACKUP_MINUTES = 1;
    private const int BACKUP_SECONDS = 0;
    private const int THREAD_DELAY = 1000;
    /// <summary>
    /// {0} becomes the class name, so once %APPDATA% is expanded the backup is FolderJobList.bin in
    /// the SelraNia folder of the roaming application data directory.
    /// </summary>
    private const string BACKUP_PATH = @"%APPDATA%\SelraNia\{0}.bin";

    private readonly string _friendlyName;
    private readonly TimeSpan _backupInterval;
    private readonly string _backupFullPath;
    private readonly BinaryFormatter _formatter;
    private readonly List<FolderJob> _jobList;
    private DateTime _lastBackupTime;
    private Boolean _backupInProcess;
    /// <summary>
    /// Add and ClearDoneJobs set this to false. CheckBackup sets it back to true after each write
    /// attempt.
    /// </summary>
    private Boolean _backupUpToDate;
    /// <summary>
    /// Wakes the worker from its wait. Add sets it, and so does a change to Connected.
    /// </summary>
    private ManualResetEvent _resetEvent;
    private Thread _jobThread;
    private bool _enabled;
    private bool _registered;

    private FolderJobList()
    {
      _friendlyName = GetType().Name;
      // 0 h, 1 min, 0 s: a changed list is written at most once a minute.
      _backupInterval = new TimeSpan(BACKUP_HOURS, BACKUP_MINUTES, BACKUP_SECONDS);
      _backupFullPath = Environment.ExpandEnvironmentVariables(string.Format(BACKUP_PATH, _friendlyName));
      _formatter = new BinaryFormatter();
      // Simple assembly names plus the binder below decide which types may be read back from the
      // backup.
      _formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
      _formatter.Binder = new FolderJobBinder();

      try
      {
        WriteLog(Level.Info, "Restore of folder job list started.");
        _jobList = RestoreData();
        WriteLog(Level.Info, "Restore of {0} folder job(s) finished.", _jobList == null ? 0 : Count);
      }
      catch (Exception ex)
      {
        // Any restore failure, including a type the binder refuses, is logged and leaves _jobList
        // null, so the next step starts an empty list.
        WriteLog(Level.Error, ex, "Failed to restore folder job list.");
      }

      if (_jobList == null)
      {
        _jobList = new List<FolderJob>();
      }

      // The list matches the file just read, so no backup is pending; the interval timer starts
      // now.
      _backupUpToDate = true;
      _lastBackupTime = DateTime.Now;
      _resetEvent = new ManualResetEvent(false);
      // The thread is created here but started only when Enabled is set to true.
      _jobThread = new Thread(new ParameterizedThreadStart(StartAllJobs));
      _jobThread.Name = "FolderJobsThread";
    }

    public static FolderJobList Instance
    {
      get { return _instance; }
    }

    public bool Enabled
    {
      get { return _enabled; }

      set
      {
        _enabled = value;

        if (_enabled)
        {
          if (!_jobThread.IsAlive)
          {
            // A thread that has already run and ended cannot be started again, so a fresh one
            // replaces it; a thread that was never started is reused.
            if ((_jobThread.ThreadState & System.Threading.ThreadState.Unstarted) == 0)
            {
              _jobThread = new Thread(new ParameterizedThreadStart(StartAllJobs));
              _jobThread.Name = "FolderJobsThread";
            }

            _jobThread.Start();
          }

          // _registered guards the subscription, so enabling twice still subscribes only once.
          RegisterEvents();
        }
        else
        {
          UnregisterEvents();

          if (_jobThread.IsAlive)
          {
            _jobThread.Abort();
          }
        }
      }
    }

    public int Count
    {
      get { return _jobList.Count; }
    }

    public void Add(FolderJob job)
    {
      ExceptionHelper.ThrowIfArgumentNull(job, "job");

      lock (_locker)
      {
        // Contains uses FolderJob.Equals, so an identical job is not added again; the event is
        // still signalled below.
        if (!_jobList.Contains(job))
        {
          WriteLog(Level.Debug, "Adding '{0}' folder job to list.", job.JobType);

          // Remove possible doubling jobs.
          var index = _jobList.FindIndex(x => job.JobType == FolderJobType.ItemMove && x.ItemID == job.ItemID);

          // A new ItemMove replaces an earlier job with the same item ID. For example, moving item
          // 42 to "A" and then to "B" leaves only the move to "B". Only the first match is
          // removed.
          if (index != -1)
          {
            _jobList.RemoveAt(index);
          }

          _jobList.Add(job);
        }
      }

      _backupUpToDate = false;
      _resetEvent.Set();
    }

    public void Add(long userID, long itemID, string targetPath)
    {
      var job = new FolderJob(userID, itemID, targetPath);
      Add(job);
    }

    public void Add(long userID, string sourcePath, string targetPath)
    {
      var job = new FolderJob(userID, sourcePath, targetPath);
      Add(job);
    }

    public void Clear()
    {
      lock (_locker)
      {
        _jobList.Clear();
      }
    }

    public List<FolderJob> Copy()
    {
      lock (_locker)
      {
        // Takes a snapshot under the lock, so callers can iterate it while the worker changes the
        // list.
        return _jobList.GetRange(0, Count);
      }
    }

    private void OnConnectionStatusChanged(object sender, EventArgs e)
    {
      // Only a change to Connected wakes the worker; any other status leaves it waiting.
      if (ServerAvailability2.Instance.Status == ConnectionStatus.Connected)
      {
        _resetEvent.Set();
      }
    }

    private void RegisterEvents()
    {
      if (!this._registered)
      {
        ServerAvailability2.Instance.ConnectionStatusChanged += OnConnectionStatusChanged;
        this._registered = true;
      }
    }

    private void UnregisterEvents()
    {
      if (this._registered)
      {
        ServerAvailability2.Instance.ConnectionStatusChanged -= OnConnectionStatusChanged;
        this._registered = false;
      }
    }

    // Should be runned in separate thread.
    protected void StartAllJobs(object state)
    {
      while (_enabled)
      {
        // The worker keeps a one-second polling cycle while jobs can run, or while a backup is
        // pending but its interval has not passed. CheckBackup itself writes the file once the
        // interval is over.
        if (AreJobsReady() || !CheckBackup())
        {
          WriteLog(Level.Debug, "Folder jobs thread is waiting for delay.");
          Thread.Sleep(THREAD_DELAY);

          try
          {
            // Readiness is checked again after the sleep because the connection or the list can
            // change in that second.
            if (AreJobsReady())
            {
              StartAllJobs();
            }
          }
          catch (Exception ex)
          {
            // Exceptions, including WebExceptions rethrown by the move methods, are logged here so
            // the thread keeps looping.
            Log.ClientLog.Error(ex);
          }
        }
        else
        {
          WriteLog(Level.Debug, "Folder jobs thread is waiting for signal.");
          // The event is reset before the wait so an old signal does not wake the thread at once.
          _resetEvent.Reset();
          _resetEvent.WaitOne();
        }
      }
    }

    protected void StartAllJobs()
    {
      long userID;
      var runningJobs = new List<FolderJob>();

      lock (_locker)
      {
        if (Count == 0)
        {
          return;
        }

        // Each round serves the user of the job at the head of the list.
        FolderJob job = _jobList[0];
        userID = job.UserID;
        WriteLog(Level.Debug, "Collecting folder jobs fot user #{0}.", userID);

        runningJobs.Add(job);
        // FindAll keeps list order, so sameJobs[0] is the head job already added, which is why the
        // loop starts at 1.
        var sameJobs = _jobList.FindAll(x => x.UserID == userID);

        for (int i = 1; i < sameJobs.Count; i++)
        {
          job = sameJobs[i];

          // At this time there we collect only ItemMove jobs because we can split them by target path.
          // FolderItem jobs couldn't find out which items should be moved whis way, so they're excluded.
          if (job.JobType != FolderJobType.ItemMove)
          {
            // For one user's jobs [ItemMove a, ItemMove b, FolderMove c, ItemMove d], the batch is
            // a and b; c and d wait for later rounds.
            break;
          }

          runningJobs.Add(job);
        }

        WriteLog(Level.Debug, "Collected {0} '{1}' folder job(s).", runningJobs.Count, job.JobType);
      }

      if (runningJobs.Count == 0)
      {
        return;
      }

      // If a move throws a WebException, ClearDoneJobs and CheckBackup are skipped. Every job of
      // this batch then stays in the list, including ones already done, and all of them run again.
      StartUserJobs(userID, runningJobs);
      ClearDoneJobs(runningJobs);
      CheckBackup();
    }

    protected void StartUserJobs(long userID, List<FolderJob> jobs)
    {
      foreach (var item in jobs)
      {
        switch (item.JobType)
        {
          case FolderJobType.ItemMove:
            MoveItems(item.UserID, new[] { item.ItemID }, new[] { item.TargetPath });
            break;
          case FolderJobType.FolderMove:
            // Uses the batch's userID, which equals item.UserID because the batch was collected by
            // user.
            MoveFolder(userID, item.SourcePath, item.TargetPath);
            break;
          default:
            throw new NotImplementedException(string.Format("'{0}' isn't implemented.", item.JobType));
        }
      }
    }

    protected void ClearDoneJobs(List<FolderJob> jobs)
    {
      lock (_locker)
      {
        // List.Remove uses FolderJob.Equals and removes the first equal entry for each job; a job
        // that is already gone is skipped without error.
        jobs.ForEach(x => _jobList.Remove(x));
      }

      _backupUpToDate = false;
    }

    protected void MoveItems(long userID, long[] itemIDs, string[] fullPaths)
    {
      WriteLog(Level.Debug, "Moving item(s) {0} to '{1}'.", ArrayToString(itemIDs), fullPaths[0]);

      try
      {
        // The server call comes first; after it, a polling run is requested through the IPC proxy
        // for the account ID that the delegate agent API reports.
        ConsumingService.UpdateItemsFolder(userID, itemIDs, fullPaths, UpdateFolderOptions.None);
        ((IClientAPI)ABClientAPI.IpcProxy).PollingAPI.ExecutePolling(((IClientAPI)ABClientAPI.IpcProxy).DelegateAgentAPI.UserAccountId, PollingTypeEnum.Polling);
      }
      catch (Exception ex)
      {
        WriteLog(Level.Error, ex, "Failed to move item(s).");
        // A server out of reach leaves the job in the list to be tried again; a move the
        // server refuses is not retried.
        if (ex is System.Net.WebException)
        {
          throw;
        }
      }
    }

    protected void MoveFolder(long userID, string sourcePath, string targetPath)
    {
      WriteLog(Level.Debug, "Moving folder '{0}' to '{1}'.", sourcePath, targetPath);

      try
      {
        ConsumingService.MoveFolderItems(userID, sourcePath, targetPath, UpdateFolderOptions.None);
        ((IClientAPI)ABClientAPI.IpcProxy).PollingAPI.ExecutePolling(((IClientAPI)ABClientAPI.IpcProxy).DelegateAgentAPI.UserAccountId, PollingTypeEnum.Polling);
      }
      catch (Exception ex)
      {
        WriteLog(Level.Error, ex, "Failed to move folder.");
        // A server out of reach leaves the job in the list to be tried again; a move the
        // server refuses is not retried.
        if (ex is System.Net.WebException)
        {
          throw;
        }
      }
    }

    protected bool CheckBackup()
    {
      // ReSharper disable RedundantJumpStatement
      if (_backupUpToDate)
      {
        WriteLog(Level.Debug, "Folder job list backup is up-to-date.");
        return true;
      }

      if (_backupInProcess)
      {
        WriteLog(Level.Debug, "Another folder job list backup is in process.");
        return false;
      }

      // With the one-minute interval, a change made 20 s after the last backup waits about 40 s
      // more, polled each second by the worker, before it is written.
      if (DateTime.Now.Subtract(_lastBackupTime) < _backupInterval)
      {
        WriteLog(Level.Debug, "Last folder job list backup isn't expired yet.");
        return false;
      }
      // ReSharper restore RedundantJumpStatement

      try
      {
        List<FolderJob> jobs = Copy();

        WriteLog(Level.Info, "Backup of {0} folder job(s) started.", jobs.Count);
        BackupData(jobs);
        WriteLog(Level.Info, "Backup of folder job list finished.");
      }
      catch (Exception ex)
      {
        WriteLog(Level.Error, ex, "Failed to backup folder job list.");
      }

      // This is set even when the write failed, so a failed backup is logged and not tried again
      // until the list changes.
      _backupUpToDate = true;
      _lastBackupTime = DateTime.Now;

      return true;
    }

    // This method should be runned in separate thread.
    protected void BackupData(List<FolderJob> jobs)
    {
      // While this flag is set, a CheckBackup from another caller returns false without writing.
      _backupInProcess = true;

      try
      {
        using (var fileStream = new FileStream(_backupFullPath, FileMode.OpenOrCreate))
        {
          _formatter.Serialize(fileStream, jobs);
          fileStream.Close();
        }
      }
      finally
      {
        _backupInProcess = false;
      }
    }

    // This method should be runned in main thread.
    protected List<FolderJob> RestoreData()
    {
      // No file means nothing to restore; the null return makes the constructor create an empty
      // list.
      if (!File.Exists(_backupFullPath))
      {
        return null;
      }

      List<FolderJob> jobs;

      using (var fileStream = new FileStream(_backupFullPath, FileMode.Open))
      {
        // BackupData writes a List<FolderJob>. A file with another root type fails here or in the
        // binder, and the constructor logs that failure.
        jobs = (List<FolderJob>)_formatter.Deserialize(fileStream);
        fileStream.Close();
      }

      return jobs;
    }

    private bool AreJobsReady()
    {
      WriteLog(Level.Debug, "Folder jobs count: {0}, connection status: {1}.", Count, ServerAvailability2.Instance.Status);
      return Count > 0 && ServerAvailability2.Instance.Status == ConnectionStatus.Connected;
    }

    private string ArrayToString<T>(T[] array)
    {
      // For item IDs {5, 7} this yields "5, 7".
      return string.Join(", ", Array.ConvertAll(array, x => x.ToString()));
    }

    private void WriteLog(Level level, Exception ex, string format, params object[] args)
    {
      WriteLog(level, ex, string.Format(format, args));
    }

    private void WriteLog(Level level, string format, params object[] args)
    {
      WriteLog(level, null, string.Format(format, args));
    }

    private void WriteLog(Level level, Exception ex, string message)
    {
      // Only Error, Debug and Info are written; any other level is dropped.
      if (level == Level.Error)
      {
        Log.ClientLog.Error(message, ex);
      }

      if (level == Level.Debug)
      {
        Log.ClientLog.Debug(message, ex);
      }

      if (level == Level.Info)
      {
        Log.ClientLog.Info(message, ex);
      }
    }

    private void WriteLog(Level level, Exception ex)
    {
      WriteLog(level, ex, null);
    }

    private void WriteLog(Level level, string message)
    {
      WriteLog(level, null, message);
    }

    private sealed class FolderJobBinder : SerializationBinder
    {
      /// <summary>
      /// Maps only FolderJob, FolderJob[], FolderJobType and List&lt;FolderJob&gt; to types. Any
      /// other name throws SerializationException, which ends RestoreData and leaves the
      /// constructor with an empty list.
      /// </summary>
      public override Type BindToType(string assemblyName, string typeName)
      {
        if (typeName == typeof(FolderJob).FullName)
        {
          return typeof(FolderJob);
        }

        if (typeName == typeof(FolderJob[]).FullName)
        {
          // The list's internal item storage is serialized as a FolderJob[], so the array type has
          // to be allowed as well.
          return typeof(FolderJob[]);
        }

        if (typeName == typeof(FolderJobType).FullName)
        {
          return typeof(FolderJobType);
        }

        // The generic list's type name puts FolderJob's assembly-qualified name after the comma,
        // so matching on this prefix accepts whatever assembly details follow.
        if (typeName.StartsWith("System.Collections.Generic.List`1[[" + typeof(FolderJob).FullName + ",", StringComparison.Ordinal))
        {
          return typeof(List<FolderJob>);
        }

        throw new SerializationException(string.Format("Type '{0}' isn't allowed in the folder job list backup.", typeName));
      }
    }
  }
}
