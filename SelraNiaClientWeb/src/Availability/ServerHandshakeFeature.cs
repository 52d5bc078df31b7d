/*
 * Sets the status from the result of GeneralAPI.Instance.Handshake and exposes the server's
 * message as both Error and LogMessage.
 */
namespace SelraNia.Client.Web.Availability
{
  using SelraNia.Common.Logging;
  using SelraNia.Common.ServerAvailability;
  using SelraNia.Client.Common;

  /// <summary>
  /// The Server connection Feature 
  /// </summary>
  public class ServerHandshakeFeature : ServerFeature
  {
    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <value>The error.</value>
    public override string Error
    {
      get { return this.errorMessage; }
    }

    /// <summary>
    /// Connects this instance.
    /// </summary>
    public override void Connect()
    {
      ServerResponse result = GeneralAPI.Instance.Handshake();
      // The message is stored before Status changes, so StatusChanged handlers that read Error or
      // LogMessage see this reply's text.
      errorMessage = result.Message;
      switch (result.Status)
      {
        // Only Connected connects; every other response status, listed or not, disconnects. If
        // Handshake throws, the status is left as it was.
        case ResponseStatus.Connected:
          Status = ConnectionStatus.Connected;
          break;
        case ResponseStatus.FallbackToAppServer:
        case ResponseStatus.WrongAppServer:
        case ResponseStatus.UserInactive:
        case ResponseStatus.NoSw2Login:
        default:
          Status = ConnectionStatus.Disconnected;
          break;
      }
    }

    /// <summary>
    /// Gets the log message.
    /// </summary>
    /// <value>The log message.</value>
    public override string LogMessage
    {
      get { return this.errorMessage; }
    }
  }
}
