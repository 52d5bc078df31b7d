/*
 * Hands out the single outbox file accessor after setting the cultures it attaches to FileAdded
 * arguments; because the method is virtual, a subclass can supply another accessor.
 */
using System.Globalization;

using SelraNia.Client.Common.Interfaces;

using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Logic.Outbox
{
  public class OutboxFileSystemAccessFactory
  {
    public virtual IOutboxFileSystemAccess CreateOutboxFileSystemAccess(CultureInfo currentCulture, CultureInfo currentUICulture)
    {
      OutboxFileSystemAccess.Instance.CurrentCulture = currentCulture;
      OutboxFileSystemAccess.Instance.CurrentUICulture = currentUICulture;
      return OutboxFileSystemAccess.Instance;
    }
  }
}
