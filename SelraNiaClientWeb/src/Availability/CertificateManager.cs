/*
 * Watches the current user's certificate directory under the roaming application data folder and
 * turns file creations and deletions there into SmartCardAdded and SmartCardRemoved events,
 * passing the original FileSystemEventArgs on. The constructor starts the watcher at once, so
 * events can arrive as soon as it returns, on a thread chosen by FileSystemWatcher rather than the
 * creating thread. The watcher is held in a static field, so Dispose acts on whichever watcher was
 * created last.
 */
namespace SelraNia.Client.Web.Availability
{
  using System;
  using System.IO;

  /// <summary>
  /// Handle smart card operation
  /// </summary>
  public class CertificateManager : IDisposable
  {
    /// <summary>
    /// certificates directory
    /// </summary>
    private static readonly string CERTIFICATE_DIRECTORY = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\SystemCertificates\My\Certificates");

    /// <summary>
    /// certificates file system watcher
    /// </summary>
    private static FileSystemWatcher m_Watcher;

    /// <summary>
    /// Initializes a new instance of the <see cref="CertificateManager"/> class.
    /// </summary>
    public CertificateManager()
    {
      this.InitWatcher();
    }

    /// <summary>
    /// Occurs when [smart card added].
    /// </summary>
    public event FileSystemEventHandler SmartCardAdded;

    /// <summary>
    /// Occurs when [smart card removed].
    /// </summary>
    public event FileSystemEventHandler SmartCardRemoved;

    /// <summary>
    /// Watches the file System.
    /// </summary>
    private void InitWatcher()
    {
      // Assigning a Path that does not exist makes FileSystemWatcher throw, so construction fails
      // when the certificate directory is absent; only that directory itself is watched, not its
      // subfolders.
      FileSystemWatcher watcher = new FileSystemWatcher();
      watcher.Path = CERTIFICATE_DIRECTORY;
      watcher.Filter = "*.*";
      watcher.EnableRaisingEvents = true;

      watcher.Created += new FileSystemEventHandler(this.m_Watcher_Created);
      watcher.Deleted += new FileSystemEventHandler(this.m_Watcher_Deleted);
      watcher.EnableRaisingEvents = true;
      m_Watcher = watcher;
    }

    /// <summary>
    /// Handles the Deleted event of the m_Watcher control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.IO.FileSystemEventArgs"/> instance containing the event data.</param>
    private void m_Watcher_Deleted(object sender, FileSystemEventArgs e)
    {
      this.GetCertificateCount(); 
      // The null check is needed because an event with no subscribers is null.
      if (this.SmartCardRemoved != null)
      {
        this.SmartCardRemoved(this, e);
      }
    }

    /// <summary>
    /// Handles the Created event of the m_Watcher control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.IO.FileSystemEventArgs"/> instance containing the event data.</param>
    private void m_Watcher_Created(object sender, FileSystemEventArgs e)
    {
      this.GetCertificateCount();

      if (this.SmartCardAdded != null)
      {
        this.SmartCardAdded(this, e);
      }
    }

    /// <summary>
    /// Gets the certificate count.
    /// </summary>
    /// <returns>number of certificates</returns>
    private int GetCertificateCount()
    {
      return Directory.GetFiles(CERTIFICATE_DIRECTORY, "*", SearchOption.AllDirectories).Length;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      if (m_Watcher != null)
      {
        // Removing a newly built delegate works because delegates compare equal by target and
        // method, so this detaches exactly the handlers that InitWatcher added for this instance.
        m_Watcher.Created -= new FileSystemEventHandler(this.m_Watcher_Created);
        m_Watcher.Deleted -= new FileSystemEventHandler(this.m_Watcher_Deleted);

        m_Watcher = null;
        
      }
    }
  }
}
