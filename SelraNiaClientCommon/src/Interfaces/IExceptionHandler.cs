/*
 * Publishes an exception, a message, or both. Each form also has an overload that takes an
 * IWin32Window owner.
 */
using System;
using System.Windows.Forms;

namespace SelraNia.Client.Common.Interfaces
{
    public interface IExceptionHandler
    {
        void Publish(Exception ex);
        void Publish(string message);
        void Publish(Exception ex, string message);
        void Publish(IWin32Window owner, Exception ex);
        void Publish(IWin32Window owner, string message);
        void Publish(IWin32Window owner, Exception ex, string message);
    }
}
