namespace SelraNia.Common.Types
{
    /// <summary>
    /// Interface to give to group or principal the chance to hold path
    /// for specific purpose
    /// </summary>
    public interface IPathProperty
    {
        /// <summary>
        /// Path that a group or principal keeps for one purpose.
        /// </summary>
        string Path { get; set; }
    }
}
