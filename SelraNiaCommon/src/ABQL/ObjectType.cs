namespace SelraNia.Common.ABQL
{
    /// <summary>
    /// Type of ABQL object.
    /// </summary>
	public enum ObjectType
	{
		/// <summary>
		/// No value
		/// </summary>
		Object,
		/// <summary>
		/// The object is a special field
		/// </summary>
		SpecialField,
		/// <summary>
		/// The object is a field
		/// </summary>
		Column
	}
}
