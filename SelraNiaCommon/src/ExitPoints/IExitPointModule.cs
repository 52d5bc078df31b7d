/*
 * Describes a loaded exit point module: its name, description, ordinal, enabled state, source,
 * location and interface names, plus the instance of type T.
 */
using System;

namespace SelraNia.Common.ExitPoints
{
    public interface IExitPointModule<T>
    {

        String Name { get; } String Description { get; } Int32 Ordinal { get; } Boolean Enabled { get; } ExitPointSource Source { get; } String Location { get; } String Interface { get; } String Implementer { get; } T Instance { get; }
    }
}
