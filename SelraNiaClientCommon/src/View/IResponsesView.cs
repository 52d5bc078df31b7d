/*
 * Contract for views that can open the responses view.
 */
namespace SelraNia.Client.Common.View
{
    public interface IResponsesView
    {
        void ResponsesView();
    }
}
