/*
 * Exposes a list of checkable parts and an allow flag, and extends IComparable.
 */
using System;
using System.Collections.Generic;


namespace SelraNia.Client.Common.Spelling
{
    public interface ISpellCheckable : IComparable
    {
        List<ISpellCheck> SpellCheckables { get; }

        bool AllowSpellCheck { get;}
    }
}
