/*
 * Defines a document panel that exposes five recipient-action events, each raised by a private
 * helper with the panel as sender. Its designer setup only creates the component container and
 * sets font-based autoscaling. Disposal releases that container before the base panel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Janus.Windows.GridEX;

using SelraNia.Client.UI;
using SelraNia.Client.Common;
using SelraNia.Client.UI.Properties;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common;

using Strings = SelraNia.Shared.Resources.Strings;
using SelraNia.Common.Types;
using SelraNia.Client.Common.Resolve;
using SelraNia.Common.ClientDataSets;
using System.Drawing;

namespace SelraNia.Client.UI.Documents.UserControls
{
    public class RecipientsPanel : BaseDocPanel
    {
        #region Components

        #region Components
        private System.ComponentModel.IContainer components;
        #endregion
       

        #endregion

        public RecipientsPanel ()
        {
            InitializeComponent();
        }

        #region Public Events

        /// <summary>
        /// Each event carries plain EventArgs and this panel as sender, so one handler can tell
        /// several panels apart.
        /// </summary>
        public event System.EventHandler AddMe;
        public event EventHandler Delete;
        public event System.EventHandler OpenInWindow;
        public event System.EventHandler CheckNames;

        public event EventHandler AddUsers;

        #endregion

        /// <summary>
        /// The null check skips the call when there are no subscribers, since invoking a null
        /// delegate throws NullReferenceException.
        /// </summary>
        private void OnAddMe(System.EventArgs e)
        {
            if (AddMe != null)
            {
                AddMe(this, e);
            }
        }

        private void OnDelete(System.EventArgs e)
        {
            if (Delete != null)
            {
                Delete(this, e);
            }
        }

        private void OnOpenInWindow(System.EventArgs e)
        {
            if (OpenInWindow != null)
            {
                OpenInWindow(this, e);
            }
        }


        private void OnCheckNames(System.EventArgs e)
        {
            if (CheckNames != null)
            {
                CheckNames(this, e);
            }
        }

        private void OnAddUsers(System.EventArgs e)
        {
            if (AddUsers != null)
            {
                this.AddUsers(this, e);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // The container is released only on an explicit Dispose call, not on the finalizer
            // path.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// The container created here is what the Dispose override releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
