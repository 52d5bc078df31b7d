/*
 * Entity encapsulation contracts for rows and data sets, both marked Obsolete with the error flag
 * set.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Entities;

namespace SelraNia.Common.DataSets
{
    /// <summary>
    /// The true argument makes any reference to this interface a compile error rather than a
    /// warning.
    /// </summary>
    [Obsolete("Encapsulation is no longer needed.", true)]
    public interface IEntityDataRow
    {
        long EntityID { get; }
        Entity InnerEntity { get; }
        void EncapsulateEntity();
        void EncapsulateEntity( Entity entity );
        void ReleaseEntity();
    }

    [Obsolete("Encapsulation is no longer needed.", true)]
    public interface IEntityDataSet
    {
        IEnumerable<IEntityDataRow> InnerEntities{get;}
        IEntityDataRow SelectRow( long entityID );
    }
}
