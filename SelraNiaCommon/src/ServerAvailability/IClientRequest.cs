namespace SelraNia.Common.ServerAvailability
{
	/// <summary>
	/// Interface for checking the version between server and client.
	/// </summary>
	public partial interface IClientRequest
	{
		/// <summary>
		/// True indicates a standalone client.
		/// </summary>
		bool IsLocalApp
		{
			get;
			set;
		}
	}
}
