/*
 * String constants naming the account ID and client settings entries.
 */
namespace SelraNia.Client.Process.Managers
{
    public static class ConstsManager
    {
        public const string ACCOUNT_ID = "AccountID";
        public const string CLIENT_SETTINGS = "ClientSettings";
    }
}
