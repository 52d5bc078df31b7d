// Stand-in for NetOffice.OfficeApi's ribbon interfaces: the host (or a test) implements IRibbonUI and
// IRibbonControl; the add-in implements IRibbonExtensibility.
namespace NetOffice.OfficeApi
{
    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
        void ActivateTab(string ControlID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }
}
