namespace SelraNia.Client.Process.Services
{
  using System;
  using System.Collections.Generic;
  using System.Net;

  using SelraNia.Client.Common;
  using SelraNia.Client.Common.Utils;
  using SelraNia.Client.Web;
  using SelraNia.Client.Web.Availability;
  using SelraNia.Common.Logging;
  using SelraNia.Common.ServerAvailability;

  /// <summary>
  /// The connection to the SelraNia server: runs the server features (network, server online,
  /// handshake) in order, keeps the credentials the web service proxies use and tells listeners
  /// when the state changes.
  /// </summary>
  public class ServerAvailability2
  {
    /// <summary>
    /// The single instance
    /// </summary>
    private static readonly ServerAvailability2 instance = new ServerAvailability2();

    /// <summary>
    /// One connection attempt at a time
    /// </summary>
    private readonly object syncRoot = new object();

    /// <summary>
    /// The server features, checked in the order the factory adds them
    /// </summary>
    private Dictionary<Type, ServerFeature> features;

    private ConnectionStatus status = ConnectionStatus.Disconnected;

    private NetworkCredential credentials;

    private string error = string.Empty;

    private ResponseStatus serverResponseStatus;

    /// <summary>
    /// Set by the user; the scheduled handshake does not reconnect until Connect is called
    /// </summary>
    private bool forcedDisconnect;

    private bool isHandshakeSucceed;

    /// <summary>
    /// Prevents a default instance of the <see cref="ServerAvailability2"/> class from being created.
    /// </summary>
    private ServerAvailability2()
    {
    }

    /// <summary>
    /// Occurs when the connection status changed.
    /// </summary>
    public event EventHandler ConnectionStatusChanged;

    /// <summary>
    /// Occurs when the server refused the stored credentials, so the client has to start again.
    /// </summary>
    public event EventHandler RestartRequired;

    /// <summary>
    /// Occurs the first time all server features connected.
    /// </summary>
    public event EventHandler AccountAuthenticated;

    /// <summary>
    /// Occurs after each ping, with whether the server answered.
    /// </summary>
    public event EventHandler<EventArgs<bool>> ServerPing;

    /// <summary>
    /// Gets the instance.
    /// </summary>
    public static ServerAvailability2 Instance
    {
      get { return instance; }
    }

    /// <summary>
    /// The credentials for the server: the stored SelraNia credentials with custom
    /// authentication, otherwise those of the logged on user.
    /// </summary>
    public NetworkCredential Credentials
    {
      get
      {
        if (this.credentials == null)
        {
          this.credentials = ReadCredentials(false);
        }

        return this.credentials;
      }
    }

    /// <summary>
    /// Gets the connection status.
    /// </summary>
    public ConnectionStatus Status
    {
      get { return this.status; }
    }

    /// <summary>
    /// Gets the error of the last check, empty when it succeeded.
    /// </summary>
    public string Error
    {
      get { return this.error; }
    }

    /// <summary>
    /// Gets the server's answer to the last user connectivity check.
    /// </summary>
    public ResponseStatus ServerResponseStatus
    {
      get { return this.serverResponseStatus; }
    }

    /// <summary>
    /// Gets a value indicating whether a handshake has succeeded since the process started.
    /// </summary>
    public bool IsHandshakeSucceed
    {
      get { return this.isHandshakeSucceed; }
    }

    /// <summary>
    /// Connects to the server.
    /// </summary>
    /// <param name="promptCredentials">if set to <c>true</c> the user is asked for the credentials.</param>
    public void Connect(bool promptCredentials)
    {
      lock (this.syncRoot)
      {
        this.forcedDisconnect = false;
        if (promptCredentials || this.credentials == null)
        {
          this.credentials = ReadCredentials(promptCredentials);
        }

        this.SetStatus(ConnectionStatus.Connecting);
        this.CheckFeatures();
      }
    }

    /// <summary>
    /// Disconnects from the server; the scheduled handshake may connect again.
    /// </summary>
    public void Disconnect()
    {
      this.SetStatus(ConnectionStatus.Disconnected);
    }

    /// <summary>
    /// Disconnects from the server until <see cref="Connect"/> is called.
    /// </summary>
    public void ForceDisconnect()
    {
      this.forcedDisconnect = true;
      this.Disconnect();
    }

    /// <summary>
    /// The scheduled availability check.
    /// </summary>
    /// <param name="args">Not used.</param>
    public void HandShake(object[] args)
    {
      if (this.forcedDisconnect)
      {
        return;
      }

      lock (this.syncRoot)
      {
        this.CheckFeatures();
      }
    }

    /// <summary>
    /// The scheduled ping: requests the GeneralAPI address the way a real call would.
    /// </summary>
    /// <param name="args">Not used.</param>
    public void Ping(object[] args)
    {
      bool restartRequired = false;
      bool available = false;
      try
      {
        available = WebTools.CheckConnection(GeneralAPI.Instance, out restartRequired);
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Server ping failed.", ex);
      }

      if (this.ServerPing != null)
      {
        this.ServerPing(this, new EventArgs<bool>(available));
      }

      if (restartRequired && this.RestartRequired != null)
      {
        this.RestartRequired(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Asks the server whether the user may work now; the answer is in
    /// <see cref="ServerResponseStatus"/> and <see cref="Error"/>.
    /// </summary>
    public void CheckUserConnectivityStatus()
    {
      ServerResponse response = GeneralAPI.Instance.Handshake();
      this.serverResponseStatus = response.Status;
      this.error = response.Message ?? string.Empty;
    }

    /// <summary>
    /// Raises the ConnectionStatusChanged event.
    /// </summary>
    public void OnConnectionStatusChanged()
    {
      if (this.ConnectionStatusChanged != null)
      {
        this.ConnectionStatusChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Reads the credentials for the server.
    /// </summary>
    /// <param name="prompt">if set to <c>true</c> the user is asked when none are stored.</param>
    /// <returns>The credentials.</returns>
    private static NetworkCredential ReadCredentials(bool prompt)
    {
      if (IpcProxyHelper.ClientSettings.Network.CustomAuth)
      {
        ABCredentials stored = new SystemCredentialProvider().GetCredentials(prompt);
        if (stored != null && stored.CredentialsExists)
        {
          return new NetworkCredential(stored.UserName, stored.Password, stored.Domain);
        }
      }

      return CredentialCache.DefaultNetworkCredentials;
    }

    /// <summary>
    /// Connects the features in order and stops at the first one that is not connected.
    /// </summary>
    private void CheckFeatures()
    {
      if (this.features == null)
      {
        this.features = new ServerFeatureFactory().GetFeatures(null);
      }

      ConnectionStatus result = ConnectionStatus.Connected;
      string lastError = string.Empty;
      foreach (ServerFeature feature in this.features.Values)
      {
        try
        {
          feature.Connect();
        }
        catch (Exception ex)
        {
          Log.ClientLog.Error(feature.LogMessage, ex);
          feature.Disconnect();
        }

        if (feature.Status != ConnectionStatus.Connected)
        {
          Log.ClientLog.Warn(feature.LogMessage);
          result = ConnectionStatus.Disconnected;
          lastError = feature.Error;
          break;
        }
      }

      this.error = lastError;
      bool firstSuccess = result == ConnectionStatus.Connected && !this.isHandshakeSucceed;
      if (result == ConnectionStatus.Connected)
      {
        // The chain holds the server handshake, so the server has let the user in.
        this.isHandshakeSucceed = true;
        this.serverResponseStatus = ResponseStatus.Connected;
      }

      this.SetStatus(result);
      if (firstSuccess && this.AccountAuthenticated != null)
      {
        this.AccountAuthenticated(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Sets the status and tells the listeners when it changed.
    /// </summary>
    /// <param name="value">The status.</param>
    private void SetStatus(ConnectionStatus value)
    {
      if (this.status == value)
      {
        return;
      }

      this.status = value;
      this.OnConnectionStatusChanged();
    }
  }
}
