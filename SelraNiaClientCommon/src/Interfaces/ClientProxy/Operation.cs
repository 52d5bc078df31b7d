/*
 * Kinds of item change. No member has value 0, which is the enum's default.
 */
namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
	public enum Operation
	{
		Added = 1,
		Updated = 2,

		Deleted = 3,
	}
}
