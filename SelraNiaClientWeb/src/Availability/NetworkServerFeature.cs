/*
 * Reports network connectivity as a feature status. It updates on demand through Connect, which
 * reads NetworkHelper.IsNetworkAvailable, and also reacts to the helper's availability-changed
 * event.
 */
namespace SelraNia.Client.Web.Availability
{
  using SelraNia.Client.Web;
  using SelraNia.Common.Logging;

  using Microsoft.VisualBasic.Devices;

  /// <summary>
  /// Is there a network connection?
  /// </summary>
  public class NetworkServerFeature : ServerFeature
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="NetworkServerFeature"/> class.
    /// </summary>
    public NetworkServerFeature()
    {
      // The subscription is made to the helper present at construction, so replacing
      // ServerFeature.NetworkHelper later leaves this feature listening to the old one.
      NetworkHelper.NetworkAvailabilityChanged += new NetworkAvailableEventHandler(this.NetworkHelper_NetworkAvailabilityChanged);
    }

    /// <summary>
    /// Handles the NetworkAvailabilityChanged event of the NetworkHelper control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="Microsoft.VisualBasic.Devices.NetworkAvailableEventArgs"/> instance containing the event data.</param>
    private void NetworkHelper_NetworkAvailabilityChanged(object sender, NetworkAvailableEventArgs e)
    {
      // These event-driven updates can arrive without anyone calling Connect, and Status raises
      // StatusChanged only when the value actually changes.
      this.Status = e.IsNetworkAvailable ? SelraNia.Client.Common.ConnectionStatus.Connected : SelraNia.Client.Common.ConnectionStatus.Disconnected;
    }

    /// <summary>
    /// Connects this instance.
    /// </summary>
    public override void Connect()
    {
      this.Status = NetworkHelper.IsNetworkAvailable ? SelraNia.Client.Common.ConnectionStatus.Connected : SelraNia.Client.Common.ConnectionStatus.Disconnected;
    }

    /// <summary>
    /// Gets the log message.
    /// </summary>
    /// <value>The log message.</value>
    public override string LogMessage
    {
      get { return "The computer is not connected to a network."; }
    }

    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <value>The error.</value>
    public override string Error
    {
      // This fixed error key pairs with LogMessage for the case of a missing network.
      get { return "SANoNetwork"; }
    }
  }
}
