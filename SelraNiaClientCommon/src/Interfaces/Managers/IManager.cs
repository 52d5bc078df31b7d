/*
 * Declares the Closed, Created and Deleted events, each carrying DataSetEventArgs, which
 * IDocumentManager and IEntityManager inherit.
 */
using System;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Interfaces.Managers
{
    public interface IManager
    {
        // Event 
        event EventHandler<DataSetEventArgs> Closed;
        event EventHandler<DataSetEventArgs> Created;
        event EventHandler<DataSetEventArgs> Deleted;
        
    }
}
