/*
 * Answers the three availability questions the server features ask. It reports whether any network
 * is up through the Visual Basic Network class, whether the server answers a Discover call made
 * with suitable credentials, and whether ServerAPI holds an authenticated session. Its members are
 * virtual, so a different helper can be placed in ServerFeature.NetworkHelper.
 */
namespace SelraNia.Client.Web.Availability
{
  using System;
  using System.Net;

  using SelraNia.Common.Logging;
  using SelraNia.Client.Web;
  using SelraNia.Client.Common.Utils;

  using Microsoft.VisualBasic.Devices;
  using System.Web.Services.Protocols;
  using SelraNia.Common;

  /// <summary>
  /// General network functionalities
  /// </summary>
  public class NetworkHelper
  {
    /// <summary>
    /// The network information of the computer
    /// </summary>
    private Network network = new Network();

    /// <summary>
    /// Occurs when [network availability changed].
    /// </summary>
    public event NetworkAvailableEventHandler NetworkAvailabilityChanged
    {
      // Subscriptions are forwarded to the wrapped Network object, so handlers are invoked by it
      // and receive its NetworkAvailableEventArgs.
      add
      {
        this.network.NetworkAvailabilityChanged += value;
      }

      remove
      {
        this.network.NetworkAvailabilityChanged -= value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether [server available].
    /// </summary>
    /// <value><c>true</c> if [server available]; otherwise, <c>false</c>.</value>
    public virtual bool IsServerAvailable
    {
      get
      {
        try
        {
          // Locking on the instance keeps concurrent checks from changing the UserAPI credentials
          // at the same time.
          lock (this)
          {
            WSUserAPI.UserAPI api = UserAPI.Instance;
            // When the CredentialProviderFactory check is false, Discover runs with whatever
            // credentials are already set.
            if (!CredentialProviderFactory.IsWindowsXPOrAbove)
            {
              UserAPI.Instance.PreAuthenticate = true;
              api.Discover();
              return true;
            }

            ABCredentials credentials = null;
            // Unless custom authentication is configured, the provider's stored credentials are
            // used without prompting, with the default network credentials as the fallback when it
            // returns null.
            if (!IpcProxyHelper.ClientSettings.Network.CustomAuth)
            {
              credentials = ServerAPI.CredentialProvider.GetCredentials(false);

              if (credentials != null)
              {
                UserAPI.Instance.Credentials = new NetworkCredential(credentials.UserName, credentials.Password, credentials.Domain);
              }
              else
              {
                UserAPI.Instance.Credentials = CredentialCache.DefaultNetworkCredentials;
              }

              UserAPI.Instance.PreAuthenticate = true;
            }

            // When the default network credentials carry no user name, the provider is asked again
            // and its result, or the defaults, is set on api.
            if (CredentialCache.DefaultNetworkCredentials.UserName == string.Empty)
            {
              credentials = ServerAPI.CredentialProvider.GetCredentials(false);
              if (credentials != null)
              {
                api.Credentials = new NetworkCredential(credentials.UserName, credentials.Password, credentials.Domain);
              }
              else
              {
                api.Credentials = CredentialCache.DefaultNetworkCredentials;
              }
            }

            api.Discover();
            return true;
          }          
        }
        catch (SoapException se)
        {
          LogicException.BuildFromSoapException(se);
        }
        catch (Exception ex)
        {
          Log.ClientLog.Error(ex.Message, ex);
        }

        return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether [network available].
    /// </summary>
    /// <value><c>true</c> if [network available]; otherwise, <c>false</c>.</value>
    public virtual bool IsNetworkAvailable
    {
      get { return this.network.IsAvailable; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is authenticated.
    /// </summary>
    /// <value><c>true</c> if this instance is authenticated; otherwise, <c>false</c>.</value>
    public virtual bool IsUserAuthenticated
    {
      get { return ServerAPI.IsAuthenticated; }
    }
  }
}
