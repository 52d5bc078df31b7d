/*
 * Marks when tracing applies relative to a save: never, before or after.
 */
namespace SelraNia.Client.Common.Utils
{
    public enum TracingDirection
    {
        None,
        BeforeSave,
        AfterSave
    }
}
