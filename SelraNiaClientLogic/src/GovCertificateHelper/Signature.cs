/*
 * Plain data holder that pairs original content with its signed hash, public key and certificate
 * bytes.
 */
namespace GovCertificateHelper
{
    public class Signature
    {
        public string OriginalContent { get; set; }
        public byte[] SignedHash { get; set; }
        public string PublicKey { get; set; }
        public byte[] Certificate { get; set; }
    }
}
