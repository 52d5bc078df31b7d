/*
 * Delegate change messages; AddDelegate and RemoveDelegate are aliases equal to Added (0) and
 * Removed (1).
 */
using System.Security.Cryptography.X509Certificates;

namespace SelraNia.Common.Helpers
{
    public enum DelegateMessageType
    {
        Added,
        Removed,
        SetShared,
        AddDelegate = Added,
        RemoveDelegate = Removed
    }
}
