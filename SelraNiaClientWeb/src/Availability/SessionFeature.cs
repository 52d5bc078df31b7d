/*
 * Checks the session by requesting the default account settings, which also loads them. A SOAP
 * fault coded INVALID_SESSION becomes a quiet disconnect, while other failures disconnect and are
 * rethrown.
 */
namespace SelraNia.Client.Web.Availability
{
  using System;
  using System.Web.Services.Protocols;

  using SelraNia.Common.Logging;

  /// <summary>
  /// Check for  a valid session
  /// </summary>
  [Obsolete("There is new 'ServerHandshakeFeature' that include this feature")]
  public class SessionFeature : ServerFeature
  {
    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <value>The error.</value>
    public override string Error
    {
      get { return "SASession"; }
    }

    /// <summary>
    /// Connects this instance.
    /// </summary>
    /// <exception cref="System.Exception"></exception>
    public override void Connect()
    {
      try
      {
        //// Handshake doesn't set AccountSettings, if we just want to verify connection.
        //// But we need AccountSettigns and this is way to do it and verify the connection too
        UserAPI.Instance.GetDefaultAccountSettings();
      }
      catch (System.Web.Services.Protocols.SoapException sex)
      {
        // When the fault yields no LogicException, the original SOAP fault propagates.
        LogicException le = LogicException.BuildFromSoapException(sex);
        if (le != null)
        {
          this.Status = SelraNia.Client.Common.ConnectionStatus.Disconnected;
          switch (le.ErrorCode)
          {
            // An invalid session is not reported to the caller as an error; the status change
            // carries it, with LogMessage pointing to a notify-only user.
            case ServerErrorCodes.INVALID_SESSION:
              break;
            default:
              throw le;
          }
        }
        else
        {
          throw sex;
        }
      }
      catch
      {
        // This catch is reached only by non-SOAP failures, since exceptions thrown from the
        // handler above are not caught by a sibling catch.
        this.Status = SelraNia.Client.Common.ConnectionStatus.Disconnected;
        throw;
      }
    }

    /// <summary>
    /// Gets the log message.
    /// </summary>
    /// <value>The log message.</value>
    public override string LogMessage
    {
      get { return "Session is invalid. User may be 'Notify Only'."; }
    }
  }
}
