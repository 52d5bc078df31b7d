/*
 * Stores outbox items as XML files in an Outbox folder under the application data folder and
 * reports new ones through FileAdded. A single static instance owns one FileSystemWatcher for
 * *.abo files. Write serializes a PublishMeetingData into a file, which the watcher then reports
 * as created, while ReadMeeting and Remove work on the same folder. Files already present are
 * passed to FileAdded by a one-time scan that runs once the client proxy reports a connected
 * server.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Outbox;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.Logic.Outbox
{
  class OutboxFileSystemAccess : IOutboxFileSystemAccess
  {

    private static readonly FileSystemWatcher s_FileSystemWatcher;
    private static readonly OutboxFileSystemAccess s_Instance;

    private static readonly string s_OutboxFileExtension = "abo";
    private static readonly string s_OutboxFileFilterPattern = "*." + s_OutboxFileExtension;
    private static readonly string s_OutboxFolderPath = Path.Combine(AddinHelper.GetSelraNiaAppDataFolder(), "Outbox");
    private static readonly XmlSerializer s_PublishMeetingDataSerializer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CultureInfo m_currentCulture;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CultureInfo m_currentUICulture;

    /// <summary>
    /// These statics are read and written under a lock on the singleton. The last name and time
    /// filter out repeated Created events, and the flag limits the folder scan to a single run.
    /// </summary>
    private static  string s_lastHandledFileName = string.Empty;
    private static DateTime s_lastHandledFileTime = DateTime.MinValue;
    private static bool s_folderScanned = false;

    public event EventHandler<OutboxFileSystemAccessEventArgs> FileAdded
    {
      add
      {
        m_FileAddedEvent += value;
        // The watcher stays off until the first subscriber arrives and is switched off again when
        // the last one leaves, so it raises no Created events while nobody is listening.
        s_FileSystemWatcher.EnableRaisingEvents = true;
      }
      remove
      {
        m_FileAddedEvent -= value;
        if (m_FileAddedEvent == null)
        {
          s_FileSystemWatcher.EnableRaisingEvents = false;
        }
      }
    }

    private event EventHandler<OutboxFileSystemAccessEventArgs> m_FileAddedEvent;


    /// <summary>
    /// The order matters: the folder must exist before a FileSystemWatcher can be created on it,
    /// and the instance constructor hooks Created before the scan is attempted.
    /// </summary>
    static OutboxFileSystemAccess()
    {
      s_PublishMeetingDataSerializer = SerializerFactory.Instance.CreateSerializer(typeof(SelraNia.Common.Meeting.PublishMeetingData));

      Directory.CreateDirectory(s_OutboxFolderPath);
      s_FileSystemWatcher = new FileSystemWatcher(s_OutboxFolderPath, s_OutboxFileFilterPattern);

       s_Instance = new OutboxFileSystemAccess();
       s_Instance.RunOutboxFolderScan();
    }

    private OutboxFileSystemAccess()
    {
      s_FileSystemWatcher.Created += OutboxFileCreatedEventHandler;
    }

    public static OutboxFileSystemAccess Instance
    {
      [DebuggerNonUserCode]
      get { return s_Instance; }
    }

    public string OutboxFileExtension
    {
      get { return s_OutboxFileExtension; }
    }

    public CultureInfo CurrentCulture
    {
      get { return m_currentCulture; }
      set { m_currentCulture = value; }
    }

    public CultureInfo CurrentUICulture
    {
      get { return m_currentUICulture; }
      set { m_currentUICulture = value; }
    }

    private void OutboxFileCreatedEventHandler(object sender, FileSystemEventArgs e)
    {
      if (e.ChangeType == WatcherChangeTypes.Created)
      {
        lock(this)
        {
          // When a file is being written, the filesystem watcher sometimes reports the creation twice with extremelly small time difference.
          // The event is too elaborate and is being raised more then once. Those events require handling so far.

            if (string.Compare(s_lastHandledFileName, e.FullPath, true) != 0 || DateTime.Now.Subtract(s_lastHandledFileTime).TotalSeconds > 30 )
            {
              // Example: a Created event for path P at time T is recorded here and raised. Another
              // event for P, in any letter case, at T plus 0.05 s is logged and skipped, while one
              // at T plus 31 s is raised again.
              s_lastHandledFileName = e.FullPath;
              s_lastHandledFileTime = DateTime.Now;
              OnOutboxFileAdded(e.FullPath, e.Name);
            }
            else
            {
              Log.ClientLog.Info("Same file (" + e.FullPath + ") was handled twice. Second time was skipped.");
            }
        }
      }
    }

    private void Instance_ConnectionStatusChanged(object sender, EventArgs<ConnectionStatusAndError> e)
    {
      // Unsubscribes first so that each status change triggers exactly one retry. If the server is
      // still not connected, RunOutboxFolderScan subscribes again and waits for the next change.
      ClientProxy.Instance.ConnectionStatusChanged -= Instance_ConnectionStatusChanged;
      RunOutboxFolderScan();
    }

    private void RunOutboxFolderScan()
    {
      if (ClientProxy.Instance.ServerAvailabilityStatusAndError.Status == ConnectionStatus.Connected)
      {
        lock (this)
        {
          if (!s_folderScanned)
          {
            ScanForExistingOutboxItems();
            s_folderScanned = true;
          }
        }
      }
      else
      {
        ClientProxy.Instance.ConnectionStatusChanged += Instance_ConnectionStatusChanged;
      }
    }

    public SelraNia.Common.Meeting.PublishMeetingData ReadMeeting(string fileName)
    {
      var fullFileName = Path.Combine(s_OutboxFolderPath, fileName);

      using (var sr = new XmlTextReader(fullFileName))
      {
        // A null resolver stops the reader from fetching external entities or DTDs referenced by
        // the file.
        sr.XmlResolver = null;
        return (SelraNia.Common.Meeting.PublishMeetingData) s_PublishMeetingDataSerializer.Deserialize(sr);
      }
    }

    public void Write(string fileName, object obj)
    {
      var fullFileName = Path.Combine(s_OutboxFolderPath, fileName);

      using (XmlTextWriter sw = new XmlTextWriter(fullFileName, Encoding.UTF8))
      {
        // The meeting serializer is used for any object, so obj must be serializable as
        // PublishMeetingData. Creating the file here is what makes the watcher report it.
        s_PublishMeetingDataSerializer.Serialize(sw, obj);
      }
    }

    public void Remove(string fileName)
    {
      var fullFileName = Path.Combine(s_OutboxFolderPath, fileName);

      File.Delete(fullFileName);
      lock (this)
      {
        // Forgetting the deleted path lets a later file with the same name, such as the same
        // document written again, pass the 30-second duplicate filter.
        if (string.Compare(s_lastHandledFileName, fullFileName, true) == 0)
        {
          s_lastHandledFileName = string.Empty;
        }
      }
    }

    private void ScanForExistingOutboxItems()
    {
      var fileNames = Directory.GetFiles(s_OutboxFolderPath, s_OutboxFileFilterPattern, SearchOption.TopDirectoryOnly);

      foreach (var fileName in fileNames)
      {
        // Scanned files go through the same raise path as watcher events, but they do not update
        // the duplicate-filter state.
        OnOutboxFileAdded(fileName);
      }
    }

    private void OnOutboxFileAdded(string fullPath)
    {
      OnOutboxFileAdded(fullPath, Path.GetFileName(fullPath));
    }
    private void OnOutboxFileAdded(string fullPath, string name)
    {
      var eventArgs = new OutboxFileSystemAccessEventArgs(fullPath, name, CurrentCulture, CurrentUICulture);
      SelraNia.Common.Logging.Log.ClientLog.Debug("Raising OutboxFileAdded event for file: " + fullPath);
      RaiseFileAdded(eventArgs);
    }

    private void RaiseFileAdded(OutboxFileSystemAccessEventArgs eventArgs)
    {
      if (eventArgs == null)
      {
        Log.ClientLog.Error("RaiseFileAdded method called with wrong eventArgs parameter. Can't raise the event.");
      }

      if (m_FileAddedEvent != null)
      {
        // Watcher events arrive on thread-pool threads, so an exception from a subscriber is
        // logged here rather than escaping and ending the process.
        try
        {
          m_FileAddedEvent(this, eventArgs);
        }
        catch (Exception ex)
        {
          Log.ClientLog.Error("Unhandled exception in background thread (RaiseFileAdded).", ex);
        }
      }
    }
  }
}
