/*
 * Builds an Exchange HTTP address as protocol, host and alias joined by :// and /. The protocol is
 * https when SecuredProtocol is set, the host is FriendlyName or else Address, and the alias is
 * Alias or else "Exchange". For example, an unsecured instance with only Address set yields http,
 * that Address and Exchange.
 */
namespace SelraNia.Common.Types
{
	public struct ExchangeDetails
	{
		public string Address;
		public string Alias;
		public bool SecuredProtocol;
		public bool LegacyMailboxURI;
		public string FriendlyName;
		public bool FormsBasedAuth;
		public bool Exists;

		public string GetProtocol()
		{
			if (SecuredProtocol)
				return @"https";

			return "http";
		}

		public string GetAddress()
		{
			if (!string.IsNullOrEmpty(FriendlyName))
				return FriendlyName;

			return Address;
		}

		public string GetAlias()
		{
			if (!string.IsNullOrEmpty(Alias))
				return Alias;

			return "Exchange";
		}

		public string GetHttpAddress()
		{
			return string.Format("{0}://{1}/{2}", GetProtocol(), GetAddress(), GetAlias());
		}
	}
}
