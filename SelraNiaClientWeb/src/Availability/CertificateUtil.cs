namespace SelraNia.Client.Web.Availability
{
  using System;
  using System.Collections.Specialized;
  using System.Linq;
  using System.Security.Cryptography;
  using System.Security.Cryptography.X509Certificates;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Threading;

  /// <summary>
  /// Static certificate manipulation and utility class
  /// </summary>
  public static class CertificateUtil
  {
    /// <summary>
    /// Gets the subject by name.
    /// </summary>
    /// <param name="subjectName">Name of the subject.</param>
    /// <returns>The subject</returns>
    public static string GetSubjectByName(string subjectName)
    {
      string subject = string.Empty;
      X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
      store.Open(OpenFlags.ReadOnly);

      return subject;
    }

    /// <summary>
    /// Signs the specified certificate.
    /// </summary>
    /// <param name="cert">The certificate.</param>
    /// <param name="content">The content.</param>
    /// <returns></returns>
    public static Signature Sign(X509Certificate2 cert, string content)
    {
      Signature signature = null;
      if (cert != null)
      {
        RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PrivateKey;
        SHA1Managed sha1Hasher = new SHA1Managed();

        UnicodeEncoding ByteConverter = new UnicodeEncoding();
        byte[] dataToEncrypt = ByteConverter.GetBytes(content);
        byte[] signedData = sha1Hasher.ComputeHash(dataToEncrypt);

        byte[] resultValue;

        try
        {
          resultValue = rsa.SignHash(signedData, CryptoConfig.MapNameToOID("SHA1"));
        }
        catch (Exception)
        {
          return null; // Card was removed
        }

        signature = new Signature();
        signature.OriginalContent = content;
        signature.SignedHash = resultValue;
        signature.PublicKey = cert.PublicKey.Key.ToXmlString(false);
        signature.Certificate = cert.Export(X509ContentType.Cert);
      }

      return signature;
    }

    /// <summary>
    /// Prompts the for signature.
    /// </summary>
    /// <param name="cert">The certificate.</param>
    public static void PromptForSignature(X509Certificate2 cert)
    {
      string id = GetIdFromCertificate(cert);
      if (!string.IsNullOrEmpty(id))
      {
        Sign(cert, id);
      }
    }

    /// <summary>
    /// Gets the smart id certificate.
    /// </summary>
    /// <returns></returns>
    public static X509Certificate2 GetSmartIdCertificate()
    {
      const string CERTETIFIER = "TAMUZ";
      X509Certificate2 certificate = null;
      X509Store store = new X509Store(StoreLocation.CurrentUser);
      store.Open(OpenFlags.OpenExistingOnly);
      if (store.Certificates.Count > 0)
      {
        //// get only valid certificates
        X509Certificate2Collection validCertificates = GetValidCertificates(store);
        if (validCertificates.Count > 0)
        {
          //// finding only signing certificates
          validCertificates = validCertificates.Find(X509FindType.FindByKeyUsage, X509KeyUsageFlags.DigitalSignature, false);
          if (validCertificates.Count > 0)
          {
            //// finding only smart certificates
            for(int iItem = validCertificates.Count - 1; iItem >= 0; iItem--)
            {
              X509Certificate2 curr = validCertificates[iItem];
              if (!curr.Issuer.Contains(CERTETIFIER))
              {
                validCertificates.RemoveAt(iItem);
              }
            }

            if (validCertificates.Count > 0)
            {
              certificate = validCertificates[0];
            }
          }
        }
      }

      return certificate;
    }

    /// <summary>
    /// Gets the valid certificates.
    /// </summary>
    /// <param name="store">The store.</param>
    /// <returns></returns>
    private static X509Certificate2Collection GetValidCertificates(X509Store store)
    {
      X509Certificate2Collection validCertificates = null;
      //// looping 50 * 200ms to check certificate every 200ms and try for 10s 
      for (int checkCount = 0; checkCount < 50; checkCount++)
      {
        validCertificates = store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, true);
        if (validCertificates.Count > 0)
        {
          break;
        }

        Thread.Sleep(200);
      }

      return validCertificates;
    }

    /// <summary>
    /// Determines whether the specified signature is sign verify.
    /// </summary>
    /// <param name="signature">The signature.</param>
    /// <returns>
    ///   <c>true</c> if verified; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsSignVerify(Signature signature)
    {
      RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
      rsa.FromXmlString(signature.PublicKey);

      SHA1Managed sha1Hasher = new SHA1Managed();

      UnicodeEncoding ByteConverter = new UnicodeEncoding();
      byte[] dataToEncrypt = ByteConverter.GetBytes(signature.OriginalContent);
      byte[] signedData = sha1Hasher.ComputeHash(dataToEncrypt);
      bool VeriFyResult = rsa.VerifyHash(signedData, CryptoConfig.MapNameToOID("SHA1"), signature.SignedHash);

      return VeriFyResult;
    }

    /// <summary>
    /// Gets the name of the certificate parameters.
    /// </summary>
    /// <param name="certificat">The certificat.</param>
    /// <returns></returns>
    public static NameValueCollection GetCertificateParameters(byte[] certificat)
    {
      NameValueCollection SubjectAlternativeName = new NameValueCollection();
      NameValueCollection Result = new NameValueCollection();
      X509Certificate2 certificateProps = new X509Certificate2(certificat);

      string ext = (certificateProps.Extensions as X509ExtensionCollection).Cast<X509Extension>()
         .Aggregate<X509Extension, string>("", (current, extensions) => { return current + "###" + extensions.Oid.FriendlyName + "=" + extensions.Format(false); });
      X509Extension SubjectAlternativeNameX509ExtensionCollection = certificateProps.Extensions["2.5.29.17"];

      if (SubjectAlternativeNameX509ExtensionCollection != null)
      {
        SubjectAlternativeName.Add("SubjectAlternativeName", SubjectAlternativeNameX509ExtensionCollection.Format(false));
      }
      else
      {
        throw new Exception(ext);
      }

      var tmp = from item in SubjectAlternativeName.Get("SubjectAlternativeName").Split(',') select item.Split('=');
      foreach (string[] items in tmp)
      {
        Result.Add(items[0].Trim(), items[1].Trim());
      }

      return Result;
    }

    /// <summary>
    /// Gets the name of the certificate parameters.
    /// </summary>
    /// <param name="certificat">The certificat.</param>
    /// <param name="param">The parameter.</param>
    /// <returns></returns>
    /// <exception cref="System.Exception">
    /// Please check card structure.
    /// </exception>
    public static NameValueCollection GetCertificateParameters(byte[] certificat, string param)
    {
      NameValueCollection SubjectAlternativeName = new NameValueCollection();
      NameValueCollection Result = new NameValueCollection();
      X509Certificate2 certificateProps = new X509Certificate2(certificat);

      X509Extension SubjectAlternativeNameX509ExtensionCollection = certificateProps.Extensions["2.5.29.17"];
      if (SubjectAlternativeNameX509ExtensionCollection != null)
      {
        SubjectAlternativeName.Add("SubjectAlternativeName", SubjectAlternativeNameX509ExtensionCollection.Format(false));
      }
      else
      {
        throw new Exception("Please check card structure.");
      }

      foreach (string items in SubjectAlternativeName.Get("SubjectAlternativeName").Split(','))
      {
        string[] item = items.Split('=');
        Result.Add(item[0].Trim(), item[1].Trim());
      }

      return Result;
    }

    /// <summary>
    /// Gets the id from certificate.
    /// </summary>
    /// <param name="cert">The certificate.</param>
    /// <returns>Id from massege</returns>
    public static string GetIdFromCertificate(X509Certificate2 cert)
    {
      string strId = string.Empty;
      if (cert == null)
      {
        return strId;
      }
      
      MatchCollection matches = Regex.Matches(cert.Subject, "SERIALNUMBER=[0-9]+", RegexOptions.IgnoreCase);

      if (matches.Count > 0)
      {
        string[] parts = matches[0].Value.Split('=');
        if (parts.Length == 2)
        {
          strId = parts[1];
        }
      }
      
      return strId;
    }
  }
}
