/*
 * Internal contract: GetSettings returns a T and SettingsChanged carries one; T needs a
 * parameterless constructor.
 */
using System;
using SelraNia.Common;

namespace SelraNia.Client.Common.ABSettings
{
    internal interface ISettingsReloader<T> where T: new()
    {
        event EventHandler<EventArgs<T>> SettingsChanged;
        T GetSettings();
    }
}
