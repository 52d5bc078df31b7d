/*
 * Declares a factory that builds an entity cache for one user and one entity type.
 */
using System;

using SelraNia.Common.Cache;
using SelraNia.Common.Types;

namespace SelraNia.Common.API
{
    public interface ICacheLogic
    {
        IEntityCache CreateCache(long userID, Type type);
    }
}
