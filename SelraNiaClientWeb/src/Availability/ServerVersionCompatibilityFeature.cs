/*
 * Connects when UserAPI.Instance.Handshake succeeds and treats a SOAP fault whose LogicException
 * code is CLIENT_INCOMPATIBLE as a quiet disconnect. Other failures disconnect and are rethrown.
 */
namespace SelraNia.Client.Web.Availability
{
  using System;

  using SelraNia.Common.Logging;

  /// <summary>
  /// Checks if the client version is compatible with the server version
  /// </summary>
  [Obsolete("There is new 'ServerHandshakeFeature' that include this feature")]
  public class ServerVersionCompatibilityFeature : ServerFeature
  {
    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <value>The error.</value>
    public override string Error
    {
      get { return "SAIncompatibleVersion"; }
    }

    /// <summary>
    /// Connects this instance.
    /// </summary>
    /// <exception cref="System.Web.Services.Protocols.SoapException"/>
    public override void Connect()
    {
      try
      {
        //// server will throw an Exception if client and server are not compatible
        UserAPI.Instance.Handshake();
        this.Status = SelraNia.Client.Common.ConnectionStatus.Connected;
      }
      catch (System.Web.Services.Protocols.SoapException sex)
      {
        // The fault is converted into a LogicException, and when none results, the original SOAP
        // fault is rethrown.
        LogicException le = LogicException.BuildFromSoapException(sex);
        if (le != null)
        {
          this.Status = SelraNia.Client.Common.ConnectionStatus.Disconnected;
          switch (le.ErrorCode)
          {
            // Only an incompatible client is absorbed here, leaving the status Disconnected and
            // LogMessage describing the version mismatch.
            case ServerErrorCodes.CLIENT_INCOMPATIBLE:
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
        // Exceptions thrown inside the SoapException handler leave Connect directly, so this
        // general catch sees only failures that are not SOAP faults.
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
      get { return "The client version is not compatible with the server version."; }
    }
  }
}
