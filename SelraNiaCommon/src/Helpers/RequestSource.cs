/*
 * Origin of a request: none, Office or web, with None as 0.
 */
using SelraNia.Common.Logging;

namespace SelraNia.Common.Helpers
{
    public enum RequestSource
    {
        None,
        Office,
        Web
    }
}
