/*
 * Contract for data sets that hold a preview string, which can be read, set, generated per user
 * and host, ensured or removed.
 */
using System;
using SelraNia.Common.Helpers;

namespace SelraNia.Common.ClientDataSets
{
    public interface IPreviewDataSet
    {
        string GetPreview();
        void SetPreview(String preview);
        string GeneratePreview(long userId, SelraNia.Common.DocPreview.PreviewHost host);
        void EnsurePreview(long userId, out bool created);
        void EnsurePreview(long userId);
        void RemovePreview();
    }
}
