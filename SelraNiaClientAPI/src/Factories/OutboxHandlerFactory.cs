/*
 * Creates a new file-system-backed outbox handler on each call.
 */
using System.Globalization;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Logic.Outbox;

namespace SelraNia.Client.API.Factories
{
 public sealed  class OutboxHandlerFactory
    {
       public static IOutboxHandler CreateOutboxHandler(CultureInfo currentCulture, CultureInfo currentUICulture)
        {
            // Both cultures pass through unchanged and in the same order.
            return new FileSystemOutboxHandler(currentCulture, currentUICulture);
        }
    }
}
