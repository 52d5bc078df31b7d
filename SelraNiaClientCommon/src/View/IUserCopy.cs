/*
 * Exposes user copy details, whether copying users is allowed, and names.
 */
namespace SelraNia.Client.Common.View
{
    public interface IUserCopy
    {
		UserCopyDetails UserCopyInfo { get; }
		bool AllowCopyUsers {get;}
        string GetNames();
    }
}
