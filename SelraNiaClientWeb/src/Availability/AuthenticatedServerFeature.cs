/*
 * Reports whether the user is authenticated as a feature status. Connect reads the shared
 * NetworkHelper and maps its answer to Connected or Disconnected, and a credentials-change handler
 * simply reruns that check.
 */
namespace SelraNia.Client.Web.Availability
{
  using System;

  /// <summary>
  /// Is the user authenticated?
  /// </summary>
  [Obsolete("There is new 'ServerHandshakeFeature' that include this feature")]
  public class AuthenticatedServerFeature : ServerFeature
  {
    /// <summary>
    /// Handles the CredentialsChanged event of the ServerAPI control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void ServerAPI_CredentialsChanged(object sender, EventArgs e)
    {
      // Rechecking through Connect keeps the mapping in one place, and Status raises StatusChanged
      // only when the result differs from before.
      this.Connect();
    }

    /// <summary>
    /// Connects this instance.
    /// </summary>
    public override void Connect()
    {
      this.Status = ServerFeature.NetworkHelper.IsUserAuthenticated ? SelraNia.Client.Common.ConnectionStatus.Connected : SelraNia.Client.Common.ConnectionStatus.Disconnected;
    }

    /// <summary>
    /// Gets the log message.
    /// </summary>
    /// <value>The log message.</value>
    public override string LogMessage
    {
      get { return "User is not authenticated."; }
    }

    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <value>The error.</value>
    public override string Error
    {
      // This error key is fixed, unlike ServerHandshakeFeature, whose Error text comes from the
      // server reply.
      get { return "SANoCredentials"; }
    }
  }
}
