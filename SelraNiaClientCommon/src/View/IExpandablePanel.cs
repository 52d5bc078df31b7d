using Janus.Windows.UI.Dock;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents a view that supports expanding and collapsing controls.
    /// </summary>
    public interface IExpandablePanel
    {
        /// <summary>
        /// Expands the given dock panel; Expanded reports the current state.
        /// </summary>
        void Expand(UIPanel panel);
        bool Expanded { get; }
    }
}
