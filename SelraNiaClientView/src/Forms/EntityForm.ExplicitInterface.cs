/*
 * Forwards the view interfaces' show, bring-to-front and close members to the form's own members
 * by explicit implementation, so a caller holding only an interface reference drives the same
 * window. It also declares private delegate signatures and a small action holder.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.Forms
{
    public partial class EntityForm : BaseForm, IEntityFormView, ICDocBindable
    {
        static EntityForm()
        {
        }

        DialogResult IEntityView.ShowDialog()
        {
            return ShowDialog();
        }

        void IEntityView.Show()
        {
            Show();
        }

        void IEntityView.BringToFront()
        {
            BringToFront();
        }

        /// <summary>
        /// Adding or removing through the interface hits the form's own Closed event, so a handler
        /// attached one way detaches the other.
        /// </summary>
        event EventHandler IEntityView.Closed
        {
            add { Closed += value; }
            remove { Closed -= value; }
        }

        event FormClosedEventHandler IView.FormClosed
        {
            add { FormClosed += value; }
            remove { FormClosed -= value; }
        }

        private class AsyncActionData
        {
            public ItemAction Action { get; set; }
        }

        /// <summary>
        /// Takes the AsyncResult of a finished call.
        /// </summary>
        private delegate void OnProcessRequestCompletedGuiThreadDelegate(AsyncResult asyncRes);

        private delegate void OnPublishAsyncDelegate(bool rebindRequired, bool closeWhenFinish, bool minimize, bool turnImOnIt);

        private delegate void OnSaveAsyncDelegate(bool closeWhenFinish);

        private delegate void UpdateTitleDelegate(string value, string status, bool showOnlyStatus);
    }
}
