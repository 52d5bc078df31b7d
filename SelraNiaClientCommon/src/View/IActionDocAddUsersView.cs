/*
 * Single-method contract for views that open an add-users action document view.
 */
namespace SelraNia.Client.Common.View
{
    public interface IActionDocAddUsersView
    {
        void ActionDocAddUsersView();
    }
}
