/*
 * Contract to end editing in an EndEditMode, plus a separate Resolve step.
 */
namespace SelraNia.Client.Common.View
{
    public interface IEndEditable
    {
        void EndEdit(EndEditMode mode, bool cancelable);
        void Resolve();
    }
}
