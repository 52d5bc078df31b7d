/*
 * Exit point returning a document link string; the data array is passed by ref, so the module can
 * replace it.
 */
using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.ExitPoints
{
    public interface IDocumentLinkEvents
    {
        IExitPointResult<String> BuildDocumentLink(ExitPointContext context, object document, ref CDocDataSet[] data);
    }
}
