/*
 * Contract for items that open in plain view or in attachments, best practice, explorer or
 * responses views.
 */
namespace SelraNia.Client.Common.View
{
    public interface IViewable
    {
        void View();
        void AttachmentsView();
        void BestPracticeView();
        void ProcessExplorerView();
        void ResponsesView();
        void GraphicProcessExplorerView();
    }
}
