/*
 * Base of the availability checks. Each feature keeps one ConnectionStatus, changed by Connect,
 * SetConnected or Disconnect, and raises StatusChanged only when the value differs. All features
 * share a single static NetworkHelper that subclasses query, and Error and LogMessage give each
 * feature's text for reporting.
 */
namespace SelraNia.Client.Web.Availability
{
  using System;
  using System.Diagnostics;

  using SelraNia.Common.Logging;
  using SelraNia.Client.Common;
  using SelraNia.Client.Common.Utils;
  using System.Windows.Forms;

  /// <summary>
  /// The server abstarct features for connection or credentials
  /// </summary>
  public abstract class ServerFeature
  {
    /// <summary>
    /// network helper
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static NetworkHelper networkHelper = new NetworkHelper();

    /// <summary>
    /// is the feature connected/disconnected..
    /// </summary>
    private ConnectionStatus connectionStatus;

    /// <summary>
    /// Gets the network helper.
    /// </summary>
    /// <value>The network helper.</value>
    public static NetworkHelper NetworkHelper
    {
      [DebuggerNonUserCode]
      get
      {
        return networkHelper;
      }

      [DebuggerNonUserCode]
      set
      {
        networkHelper = value;
      }
    }

    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <value>The error.</value>
    public abstract string Error { get; }

    /// <summary>
    /// Gets the status.
    /// </summary>
    /// <value>The status.</value>
    public virtual ConnectionStatus Status
    {
      [DebuggerNonUserCode]
      get
      {
        return this.connectionStatus;
      }

      protected set
      {
        // Setting the same value again does nothing, so repeated Connect calls with an unchanged
        // result raise no event.
        if (this.connectionStatus == value)
        {
          return;
        }

        this.connectionStatus = value;
        // Handlers run synchronously inside the setter, after the field is updated, so they
        // observe the new status.
        this.OnStatusChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Called when [status changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void OnStatusChanged(object sender, EventArgs e)
    {
      if (this.StatusChanged != null)
      {
        // The sender and arguments passed in are ignored; subscribers always receive this feature
        // and EventArgs.Empty.
        this.StatusChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Occurs when status changed.
    /// </summary>
    public virtual event EventHandler StatusChanged;

    /// <summary>
    /// Sets the connected.
    /// </summary>
    public virtual void SetConnected()
    {
      this.Status = ConnectionStatus.Connected;
    }

    /// <summary>
    /// Connects this instance.
    /// </summary>
    public abstract void Connect();

    /// <summary>
    /// Disconnects this instance.
    /// </summary>
    public virtual void Disconnect()
    {
      // The base Disconnect only changes the status and makes no call to NetworkHelper or the
      // server.
      this.Status = ConnectionStatus.Disconnected;
    }

    /// <summary>
    /// Gets the log message.
    /// </summary>
    /// <value>The log message.</value>
    public abstract string LogMessage { get; }

    /// <summary>
    /// The last error that happened
    /// </summary>
    protected string errorMessage = string.Empty;
  }
}
