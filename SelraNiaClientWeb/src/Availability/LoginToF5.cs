/*
 * Holds the cookies gathered by following a certificate-based login redirect chain and applies
 * them to outgoing requests. The lazily created singleton registers a server certificate callback
 * and starts listening for card removal. F5_Cookies is filled on first read by GetF5Cookies, which
 * walks redirects by hand from GeneralAPI.Instance.Url back to that same URL.
 * PrepareSelraNiaF5Request and AddF5CookiesToRequest then stamp the headers, certificate and
 * cookies onto requests, and removing the card clears the cookies through Logout. All of this
 * behaviour depends on the F5Auth client setting.
 */
namespace SelraNia.Client.Web.Availability
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Net;
  using System.Net.Security;
  using System.Security.Cryptography.X509Certificates;

  using SelraNia.Client.Common.Utils;
  using SelraNia.Common.Logging;

  /// <summary>
  /// Responsible for login to F5
  /// </summary>
  public class LoginToF5
  {
    /// <summary>
    /// The singleton instance
    /// </summary>
    private static LoginToF5 _Instance;

    /// <summary>
    /// The f5_ cookies
    /// </summary>
    private List<Cookie> _F5_Cookies;

    /// <summary>
    /// The PCSC card
    /// </summary>
    private CardNative iCard;

    /// <summary>
    /// Status of the smart card after the last event was processed
    /// </summary>
    private CardStatus cardStatusInLastEvent;

    /// <summary>
    /// Gets or sets the f5 cookies.
    /// </summary>
    /// <value>The f5 cookies.</value>
    public List<Cookie> F5_Cookies
    {
      get
      {
        // Only a null list triggers the network login. Logout clears the list instead of nulling
        // it, so after a card removal this returns an empty list until the setter is given null.
        if (_F5_Cookies == null)
        {
          this.GetF5Cookies();
        }

        return _F5_Cookies;
      }

      set
      {
        _F5_Cookies = value;
      }
    }

    /// <summary>
    /// Gets or sets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static LoginToF5 Instance
    {
      get
      {
        if (_Instance == null)
        {
          _Instance = new LoginToF5();
        }

        return _Instance;
      }
      set { _Instance = value; }
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="LoginToF5" /> class from being created.
    /// </summary>
    private LoginToF5()
    {
      // Adds a process-wide callback that accepts a server certificate only when
      // SslPolicyErrors.None is reported; each constructed instance adds another copy.
      ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslpolicyErrors) => sslpolicyErrors == SslPolicyErrors.None;
      this.InitSmartCard();
    }

    /// <summary>
    /// Prepares the selrania f5 request.
    /// </summary>
    /// <param name="request">The request.</param>
    /// <returns></returns>
    public HttpWebRequest PrepareSelraNiaF5Request(HttpWebRequest request)
    {
      // Header setup comes first because it guarantees a CookieContainer, which
      // AddF5CookiesToRequest then fills, possibly running the whole cookie fetch on first use.
      this.SetRequestForF5(request, true);
      this.AddF5CookiesToRequest(request);

      return request;
    }

    /// <summary>
    /// Logouts this instance.
    /// </summary>
    public void Logout()
    {
      if (this._F5_Cookies != null)
      {
        this._F5_Cookies.Clear();
      }
    }

    /// <summary>
    /// Gets the F5 cookies by following the login redirects.
    /// </summary>
    private void GetF5Cookies()
    {
      string u = GeneralAPI.Instance.Url;
      HttpWebRequest request = (HttpWebRequest)WebRequest.Create(u);
      // The first hop goes out without a client certificate and with automatic redirects off, so
      // every Location header can be inspected and its cookies carried forward by hand.
      this.SetRequestForF5(request, false);
      request.AllowAutoRedirect = false;
      HttpWebResponse response = (HttpWebResponse)request.GetResponse();
      List<Cookie> allCookies = new List<Cookie>();

      response = (HttpWebResponse)request.GetResponse();
      foreach (Cookie cookie in response.Cookies)
      {
        allCookies.Add(cookie);
      }

      bool isLoggedToF5 = false;
      // Example: U redirects to /a, and /a sets cookies and redirects back to U. The loop sends /a
      // with U's cookies and keeps /a's cookies, then requests U with them and stops. The stored
      // list is therefore /a's cookies, not those of the final response.
      while (!isLoggedToF5)
      {
        string redirect = response.Headers["Location"];
        // A response without a Location header ends the chain with an exception that carries the
        // response body.
        if (redirect == null)
        {
          throw new Exception("Get F5 Cookies failed. Server Response: " + this.ReadResponse(response));
        }

        // Relative Location values are resolved against the URI of the request just sent.
        Uri newUri = new Uri(request.RequestUri, redirect);
        request = (HttpWebRequest)HttpWebRequest.Create(newUri);
        request.AllowAutoRedirect = false;
        this.SetRequestForF5(request, true);

        foreach (Cookie c in allCookies)
        {
          request.CookieContainer.Add(c);
        }

        response.Close();
        response = (HttpWebResponse)request.GetResponse();
        // The chain is finished once the redirect points back to the starting URL, compared
        // case-insensitively as strings.
        isLoggedToF5 = newUri.AbsoluteUri.Equals(u, StringComparison.InvariantCultureIgnoreCase);
        if (isLoggedToF5)
        {
          break;
        }

        allCookies = new List<Cookie>();
        foreach (Cookie cookie in response.Cookies)
        {
          allCookies.Add(cookie);
          Log.GetLog().Debug("F5 cookie: " + cookie.Name);
        }
      }

      response.Close();
      _F5_Cookies = allCookies;
    }

    /// <summary>
    /// Reads the response.
    /// </summary>
    /// <param name="response">The response.</param>
    /// <returns></returns>
    private string ReadResponse(HttpWebResponse response)
    {
      using (Stream receiveStream = response.GetResponseStream())
      {
        using (StreamReader readStream = new StreamReader(receiveStream))
        {
          return readStream.ReadToEnd();
        }
      }
    }

    /// <summary>
    /// Adds the F5 cookies to request.
    /// </summary>
    /// <param name="request">The request.</param>
    public void AddF5CookiesToRequest(HttpWebRequest request)
    {
      // With F5Auth off, nothing is added and F5_Cookies is never read, so no login chain runs.
      if (IpcProxyHelper.ClientSettings.Network.F5Auth)
      {
        // adding the cookies to the original href
        if (request.CookieContainer == null)
        {
          request.CookieContainer = new CookieContainer();
        }

        foreach (Cookie c in this.F5_Cookies)
        {
          request.CookieContainer.Add(c);
        }
      }
    }

    /// <summary>
    /// Initializes the smart card.
    /// </summary>
    private void InitSmartCard()
    {
      iCard = new CardNative();

      iCard.OnCardRemoved += new CardRemovedEventHandler(this.iCard_OnCardRemoved);

      // Card events are started for one named reader, and the presence check below uses the same
      // name.
      iCard.StartCardEvents("Alcor Micro USB Smart Card Reader");
      //// remember whether the card is currently in the reader
      cardStatusInLastEvent = iCard.IsCardIn("Alcor Micro USB Smart Card Reader") ? CardStatus.InReader : CardStatus.OutOfReader;
    }

    /// <summary>
    /// Handles the card removed event by logging out.
    /// </summary>
    /// <param name="reader">The reader that the smartcard was removed from.</param>
    private void iCard_OnCardRemoved(string reader)
    {
      this.Logout();
    }

    /// <summary>
    /// Sets the reuqest to F5.
    /// </summary>
    /// <param name="request">The request.</param>
    /// <param name="addCertificate">if set to <c>true</c> [add certificate].</param>
    /// <exception cref="System.ApplicationException">Certificate not found</exception>
    private void SetRequestForF5(HttpWebRequest request, bool addCertificate)
    {
      if (IpcProxyHelper.ClientSettings.Network.F5Auth)
      {
        if (addCertificate)
        {
          // A certificate is fetched for every request that asks for one, and if none is found an
          // ApplicationException stops the request from being built.
          X509Certificate2 cert = CertificateUtil.GetSmartIdCertificate();
          CertificateUtil.PromptForSignature(cert);
          if (cert == null)
          {
            throw new ApplicationException("Certificate not found");
          }

          request.ClientCertificates.Add(cert);
        }

        request.KeepAlive = true;
        request.Accept = "*.*";
        request.Headers.Add("Accept-Language", "en-US,en;q=0.8,he;q=0.6");
        request.Headers.Add("Authorization", "govsc");
        request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
        if (request.CookieContainer == null)
        {
          request.CookieContainer = new CookieContainer();
        }

        // SecurityProtocol is a static ServicePointManager setting, so this affects every later
        // connection in the process, not only this request.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
      }
    }
  }
}
