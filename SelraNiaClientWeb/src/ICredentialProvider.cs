namespace SelraNia.Client.Web
{
  /// <summary>
  /// Interface for credentials provider
  /// </summary>
  public interface ICredentialProvider
  {
    /// <summary>
    /// Gets the credentials.
    /// </summary>
    /// <param name="promptCred">if set to <c>true</c> [prompt cred].</param>
    /// <returns>Client Credentials</returns>
    ABCredentials GetCredentials(bool promptCred);

    /// <summary>
    /// Deletes the stored credentials.
    /// </summary>
    void DeleteStoredCredentials();
  }
}
