/*
 * Target frame for an opened link; Blank is 0 and the default.
 */
namespace SelraNia.Common.Helpers
{
    public enum LinkTarget
    {
        Blank,
        Parent,
        Self,
        Top
    }
}
