/*
 * Email view contract: DataBind receives the user, CDoc data, template and a MailDistribution, and
 * the view exposes plain and rich comment text, dirty state, and preview and item-link flags;
 * ShowModal takes an owner window.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.Interfaces.Managers;
using System.Windows.Forms;

namespace SelraNia.Client.Common.View
{
    public interface IEmailView : IView, IExitPointView, IDisposable
    {
        IntPtr Handle { get; }

        bool IsDirty { get; set; }

        string Comment { get; }

        string RichComment { get; }

        bool AllowEditPreview { get; set; }

        bool ShowItemLink { get; set; }
        
        void Show();
        void ShowModal(IWin32Window owner);

        void DataBind(long userId, CDocDataSet ds, CTemplateDataset template, MailDistribution distribution);
    }
}
