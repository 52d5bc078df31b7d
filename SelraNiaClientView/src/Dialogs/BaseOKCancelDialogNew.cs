/*
 * Base OK/Cancel dialog with a delegate bar on top and the buttons docked at the bottom. DataBind
 * stores the user, document data and template and passes them to the delegate bar, and an OK click
 * calls the overridable OnButtonOkClick hook.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common;
using SelraNia.Client.Common;
using SelraNia.Client.Logic;
using Janus.Windows.GridEX;

namespace SelraNia.Client.View.Dialogs
{
    public partial class BaseOKCancelDialogNew : Form, SelraNia.Client.Common.View.ICDocBindable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected long userID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CDocDataSet data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CTemplateDataset template;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool delegateBarVisible = true;
        public bool DelegateBarVisible
        {
            get { return delegateBarVisible; }
            set { delegateBarVisible = value; }
        }

        public bool FullLifeCycle 
        {
            get
            {
                // No bound template counts as full life cycle, so this is true before DataBind
                // runs.
                return template == null || template.FullLifeCycle;
            }
        }

        public BaseOKCancelDialogNew()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An override that skips the base call leaves these fields unset and the delegate bar
        /// unbound.
        /// </summary>
        public virtual void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            this.userID = userID;
            this.data = data;
            this.template = template;
            delegateControl1.DataBind(userID, data, template);
        }

        public virtual void UndoDataBind()
        { }

        /// <summary>
        /// Does nothing here; subclasses put their OK handling in an override.
        /// </summary>
        protected virtual void OnButtonOkClick()
        { }

        private void btnOK_Click(object sender, EventArgs e)
        {
            OnButtonOkClick();
        }
    }
}
