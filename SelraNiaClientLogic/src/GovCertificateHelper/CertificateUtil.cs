/*
 * Finds a signing certificate in the current user's personal store, signs text with its RSA
 * private key, verifies such signatures, and reads identity fields out of certificates. Sign and
 * IsSignVerify form a pair: both take the SHA-1 hash of the UTF-16 bytes of the text, so a
 * Signature from Sign verifies only while its OriginalContent is unchanged. GetSmartIdCertificate
 * depends on GetValidCertificates, which polls the store for time-valid certificates before
 * further filtering. The two GetCertificateParameters overloads split the subject alternative name
 * text into key/value pairs, and GetIdFromCertificate takes the numeric SERIALNUMBER from the
 * subject.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace GovCertificateHelper
{
    public static class CertificateUtil
    {
        public static string GetSubjectByName(string subjectName)
        {
            string id = string.Empty;

            
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);

            return id;
        }
        

        /// <summary>
        /// Returns null when cert is null or when signing throws; otherwise returns a Signature
        /// holding the text, the signed hash, the public key as XML and the certificate's DER
        /// bytes.
        /// </summary>
        public static Signature Sign(X509Certificate2 cert, string content)
        {
            Signature sig = null;
            if (cert != null)
            {
                // This cast sits outside the try block, so a key of any other type throws here
                // instead of producing null.
                RSACryptoServiceProvider privateKey = (RSACryptoServiceProvider) cert.PrivateKey;

                SHA1Managed sha1 = new SHA1Managed();
                // UnicodeEncoding yields UTF-16 little-endian bytes, so "AB" hashes as 4 bytes;
                // IsSignVerify must encode the text the same way.
                var data = new UnicodeEncoding().GetBytes(content);
                var hashBytes = sha1.ComputeHash(data);
                byte[] signedHashValue;
                try
                {
                    signedHashValue = privateKey.SignHash(hashBytes, CryptoConfig.MapNameToOID("SHA1")); 
                }
                catch (Exception)
                {
                  return null;
                }
               
                sig = new Signature()
                          {
                              OriginalContent = content,
                              SignedHash = signedHashValue,
                              PublicKey = cert.PublicKey.Key.ToXmlString(false),
                              Certificate = cert.Export(X509ContentType.Cert)
                          };
            }

            return sig;
        }

        /// <summary>
        /// Signs the ID read from the subject's SERIALNUMBER and does nothing when no ID is found;
        /// the Signature is not returned.
        /// </summary>
        public static void PromptForSignature(X509Certificate2 cert)
        {
           
                string userID =GetIdFromCertificate(cert);
                if (!string.IsNullOrEmpty(userID)) Sign(cert, userID);
           
           
        }

        /// <summary>
        /// Returns the first certificate that is time-valid, allows digital signatures and has an
        /// issuer containing the fixed string below; otherwise returns null.
        /// </summary>
        public static X509Certificate2 GetSmartIdCertificate()
        {
            string issuer = "TAMUZ";
            X509Certificate2 ret = null;
            X509Store store = new X509Store(StoreLocation.CurrentUser);
            // The constructor without a store name opens the personal store, read-only, and throws
            // if that store does not exist.
            store.Open(OpenFlags.OpenExistingOnly);
            if (store.Certificates.Count > 0)
            {
                X509Certificate2Collection valid = GetValidCertificates(store);
                
               
                if (valid.Count > 0)
                {
                    valid = valid.Find(X509FindType.FindByKeyUsage, X509KeyUsageFlags.DigitalSignature, false);
                    if (valid.Count > 0)
                    {
                        // Walking backwards keeps RemoveAt from shifting indices that have not
                        // been visited yet.
                        for (int i = valid.Count - 1; i >= 0; i--)
                        {
                            if (!valid[i].Issuer.Contains(issuer))
                            {
                                valid.RemoveAt(i);
                            }
                        }
                        if (valid.Count > 0 && valid.Count > 0)
                            ret = valid[0]; 
                    }
                    else
                    { 
                        return null;
                    }
                }
            }
            return ret;

        }

        /// <summary>
        /// Re-reads the store up to 50 times, 200 ms apart (about 10 seconds at most), and returns
        /// as soon as a match appears. Because the loop runs at least once, the result is an empty
        /// collection rather than null.
        /// </summary>
        private static X509Certificate2Collection GetValidCertificates(X509Store store)
        {
            X509Certificate2Collection valid = null;

            for (int i = 0; i < 50; i++)
            {
                // With validOnly set to true, Find keeps only certificates that also pass
                // validation, not just those within their validity dates.
                valid = store.Certificates.Find(X509FindType.FindByTimeValid,
                        DateTime.Now, true);

                if (valid.Count > 0)
                {
                    return valid;
                }

                Thread.Sleep(200);
            }

            return valid;
        }

        /// <summary>
        /// Rebuilds the RSA public key from the stored XML and checks the signature against a
        /// freshly computed hash. It returns false if either the text or the signed hash has
        /// changed.
        /// </summary>
        public static bool IsSignVerify(Signature signature)
        {
            RSACryptoServiceProvider publicKey = new RSACryptoServiceProvider();
            publicKey.FromXmlString(signature.PublicKey);

            SHA1Managed sha1 = new SHA1Managed();
            var data = new UnicodeEncoding().GetBytes(signature.OriginalContent);
            var hashed = sha1.ComputeHash(data);

            return publicKey.VerifyHash(hashed, CryptoConfig.MapNameToOID("SHA1"), signature.SignedHash);
        }
        /// <summary>
        /// Splits the subject alternative name text on commas and then on '=', so "A=1, B=2" gives
        /// A→1 and B→2. An item with no '=' throws when reading val[1]. Without the extension, it
        /// throws with every extension listed as ###name=value.
        /// </summary>
        public static NameValueCollection GetCertificateParameters(byte[] certificat)
        {
            NameValueCollection result = new NameValueCollection();
            NameValueCollection certAttributes = new NameValueCollection();
            var cert = new X509Certificate2(certificat); 
            string extensions = cert.Extensions.Cast<X509Extension>().Aggregate(string.Empty, (current, extenions) => current + (@"###" + extenions.Oid.FriendlyName + "=" + extenions.Format(false)));
            var subject = cert.Extensions["2.5.29.17"];
            if (subject != null)
                result.Add("SubjectAlternativeName", subject.Format(false));
            else
                throw new Exception(extensions);
            
        
            var keyValu = result.Get("SubjectAlternativeName").Split(new[] { ',' }).Select(item => item.Split(new[] { '=' }));
            foreach (string[] val in keyValu)
            {
                certAttributes.Add(val[0].Trim(), val[1].Trim());
            }
            return certAttributes;
        }


        /// <summary>
        /// Uses the same comma and '=' parsing as the overload above, but throws a fixed message
        /// when the extension is absent.
        /// </summary>
        public static NameValueCollection GetCertificateParameters(byte[] certificat, string param)
        {
            NameValueCollection result = new NameValueCollection();
            NameValueCollection certAttributes = new NameValueCollection();
            var cert = new X509Certificate2(certificat); 
            var subject = cert.Extensions["2.5.29.17"];
            if (subject != null)
                result.Add("SubjectAlternativeName", subject.Format(false));
            else
                throw new Exception("Please check card structure.");
            foreach (string item in result.Get("SubjectAlternativeName").Split(new[] { ',' }))
            {
                string[] keyValu = item.Split(new[] {'='});
                certAttributes.Add(keyValu[0].Trim(), keyValu[1].Trim());
            }
            return certAttributes;
        }

        public static string GetIdFromCertificate(X509Certificate2 cert)
        {
            string id = string.Empty;

            if (cert == null)
                return id;

            // The match is case-insensitive and takes only the first hit, so subject "CN=X,
            // SERIALNUMBER=0123" yields "0123". A null cert yields an empty string.
            MatchCollection cheMatches = Regex.Matches(cert.Subject, "SERIALNUMBER=[0-9]+", RegexOptions.IgnoreCase);
            if (cheMatches.Count > 0)
            {
                string[] strKeyPair = cheMatches[0].Value.Split('=');
                if (strKeyPair.Length == 2)
                {
                    id = strKeyPair[1];
                }
            }
            return id;
        }



    }
}
