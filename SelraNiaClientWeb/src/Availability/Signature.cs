namespace SelraNia.Client.Web.Availability
{
  /// <summary>
  /// Siugnature (signed response)
  /// </summary>
  public class Signature
  {
    /// <summary>
    /// Gets or sets the original content.
    /// </summary>
    /// <value>The original content.</value>
    public string OriginalContent { get; set; }

    /// <summary>
    /// Gets or sets the signed hash.
    /// </summary>
    /// <value>The signed hash.</value>
    public byte[] SignedHash { get; set; }

    /// <summary>
    /// Gets or sets the public key.
    /// </summary>
    /// <value>The public key.</value>
    public string PublicKey { get; set; }

    /// <summary>
    /// Gets or sets the certificate.
    /// </summary>
    /// <value>The certificate.</value>
    public byte[] Certificate { get; set; }
  }
}
