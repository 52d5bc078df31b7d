/*
 * Declares a flags enum of change options, combinable bitwise, and a content type enum.
 */
using System;

namespace SelraNia.Client.Logic.Utils
{
    [Flags]
    public enum ChangesOptions
    {
        None = 0,
        ForceDirty = 1,
        IgnoreHTML = 2
    }

    public enum ContentType
    {
        DescriptionHTML
    }
}
