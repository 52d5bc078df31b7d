namespace SelraNia.Client.Logic.Enumerations
{
	/// <summary>
	/// <b>Entity Type</b> of the current entity being managed in the dataSet.
	/// </summary>
	public enum EntityType
	{
		/// <summary>
		/// Entity type is Principal. Example <see cref="SelraNia.Common.Entities.User"/> or <see cref="SelraNia.Common.Entities.Group"/>
		/// </summary>
		Principal,
		/// <summary>
		/// Entity type is Document. Example <see cref="SelraNia.Common.Entities.ActionItem"/> or <see cref="SelraNia.Common.Entities.Contact"/>
		/// </summary>
		Document,

		/// <summary>
		/// These three values have no doc comments; their underlying values follow their order, 2
		/// to 4.
		/// </summary>
		Template,
		Report,
        Search
	}
}
