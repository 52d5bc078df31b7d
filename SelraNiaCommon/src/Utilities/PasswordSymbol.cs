namespace SelraNia.Common.Utilities {
	/// <summary>
	/// Sets of symbols a password may hold; bit flags, All is every set.
	/// </summary>
	[System.Flags]
	public enum PasswordSymbol {
		Lower = 1,
		Uppper = 2,
		Digit = 4,
		Special = 8,
		All = Lower | Uppper | Digit | Special
	}
}
