/*
 * Reports whether the server answers a Discover call by mapping NetworkHelper.IsServerAvailable to
 * Connected or Disconnected.
 */
namespace SelraNia.Client.Web.Availability
{
  /// <summary>
  /// Is the SelraNia server online?
  /// </summary>
  public class OnlineServerFeature : ServerFeature
  {
    /// <summary>
    /// Connects this instance.
    /// </summary>
    public override void Connect()
    {
      // IsServerAvailable catches its own failures and returns false, so Connect does not throw
      // here, though it waits for the server call to finish.
      this.Status = ServerFeature.NetworkHelper.IsServerAvailable ? SelraNia.Client.Common.ConnectionStatus.Connected : SelraNia.Client.Common.ConnectionStatus.Disconnected;
    }

    /// <summary>
    /// Gets the log message.
    /// </summary>
    /// <value>The log message.</value>
    public override string LogMessage
    {
      get { return "The SelraNia server is not responding."; }
    }

    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <value>The error.</value>
    public override string Error
    {
      get { return "SANoServer"; }
    }
  }
}
