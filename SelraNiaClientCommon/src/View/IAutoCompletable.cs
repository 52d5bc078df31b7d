/*
 * Contract for controls that add auto-complete behaviour on request.
 */
namespace SelraNia.Client.Common.View
{
    public interface IAutoCompletable
    {
        void AddAutoComplete();
    }
}
