/*
 * Looks up publish operation information for a document by its guid string.
 */
using System;

namespace SelraNia.Client.Common.View
{
    public interface IDocumentPublishOperationDataProvider
    {
        DocumentPublishOperationInfo GetOperationInfo(String guid);
    }
}
