/*
 * View for editing updates of one CDoc item: it holds the user id, item data and dirty flag, and
 * shows either modal or modeless.
 */
using System;
using SelraNia.Common.ClientDataSets;
using System.Windows.Forms;

namespace SelraNia.Client.Common.View
{
    public interface IEditUpdatesView : IView, IExitPointView, IDisposable
    {
        IntPtr Handle { get; }
        long UserId { get; set; }
        CDocDataSet ItemData { get; set; }
        bool IsDirty { get; set; }

        void Show();
        void ShowModal();

        void SetData(CDocDataSet data);
    }
}
