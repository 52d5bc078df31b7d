/*
 * Publish error dialog reporting whether problematic items should be skipped.
 */
namespace SelraNia.Client.Common.View
{
    public interface IItemPublishErrorDialog
    {
        bool IsSkipProblematicItems { get; }
    }
}
