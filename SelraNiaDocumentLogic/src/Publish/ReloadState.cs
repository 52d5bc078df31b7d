/*
 * Flags enum of reload states; Header and All are separate bits.
 */
using System;

namespace SelraNia.Document.Logic.Publish
{
	[Flags]
	public enum ReloadState
	{
		None = 0,
		Header = 1,
		All = 2
	}
}
