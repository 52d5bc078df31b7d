/*
 * Declares a resolved name entry: identifiers, addresses and names, whether resolution succeeded
 * and whether it is a distribution list; every property is settable.
 */
namespace SelraNia.Client.Common.Resolve
{
    public interface IResolvable
    {
        string ID { get; set; }
        string Address { get; set; }
        string SMTPAddress { get; set; }
        string Name { get; set; }
        string BasicName { get; set; }
        string JobTitle { get; set; }
        string DisplayName { get; set; }
        bool ResolvedSuccessfully { get; set; }
        bool IsDistributionList { get; set; }
    }
}
