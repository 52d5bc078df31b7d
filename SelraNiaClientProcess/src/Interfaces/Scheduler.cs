/*
 * Callback signature taking an object array, the same shape as UpdateDownloader.CheckUpdate.
 */
namespace SelraNia.Client.Process.Interfaces
{
    using System.Timers;

    using SelraNia.Common.Logging;

    using SelraNia.Client.Process.Interfaces;

    internal delegate void TaskHandler(object[] arg);
}
