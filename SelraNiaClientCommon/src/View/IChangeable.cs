/*
 * Dirty tracking contract with a method to initialize the dirty flag.
 */
namespace SelraNia.Client.Common.View
{
    public interface IChangeable
    {
        void InitializeDirtyFlag();

        bool IsDirty { get; }
    }
}
