/*
 * Serves as a base window for client forms. The constructor builds a gold delegate bar and a help
 * provider, ties Escape to a button that closes the form, and turns on double-buffered painting.
 * Derived forms lock themselves during work with LockUI, which hides the form behind a progress
 * window and makes OnClosing refuse every close. ReleaseUI clears the lock, then closes, shows or
 * leaves the form hidden. ClearBinding strips data bindings from the whole control tree, and
 * OnEndEdit raises EndEdit to any subscribers.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.Logging;
using System.Collections.Generic;
using SelraNia.Client.UI.CommonControls;
using System.Drawing.Drawing2D;
using SelraNia.Client.UI.Help;
using SelraNia.Client.Process.Proxy;
using System.Drawing;
namespace SelraNia.Client.UI
{
    public class BaseForm : Form
    {
        protected static int nonRepeatingRandomNumber = 23452;
        protected ImageList ilGridImages = new ImageList();
        private bool m_enabledControls;
        private Button cancelButton;
        private bool m_guiLocked;
        private SimpleProgressForm m_processForm;
        private IContainer components;
        private IconLabel delegateBar;
        private ABHelpProvider abHelpProvider;
        
        static BaseForm()
        {
            // Runs once, before the first BaseForm is built, so every form it shows draws with
            // visual styles.
            Application.EnableVisualStyles();
        }

        public BaseForm()
        {
            // Must run first because it creates delegateBar and abHelpProvider, which
            // InitializeHelpProvider and the delegate bar members use.
            InitializeComponent();
          
            this.cancelButton = new System.Windows.Forms.Button();
            this.cancelButton.Click += new EventHandler(cancelButton_Click);
            // Assigning it as the form's CancelButton ties the Escape key to this button's Click
            // handler, even though the button is never added to Controls.
            this.CancelButton = this.cancelButton;

            SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // 32-bit depth keeps the alpha channel of grid icons.
            this.ilGridImages.ColorDepth = ColorDepth.Depth32Bit;
            InitializeHelpProvider();
        }

        private void InitializeHelpProvider()
        {
            this.abHelpProvider.AddControl(this);
        }
     
        protected virtual string HelpTopic
        {
            get { return "index.html"; }
        }

        public void SetDelegateBar(string userName)
        {
            // A null or empty name removes the bar for good, since it is disposed and not just
            // hidden.
            if (string.IsNullOrEmpty(userName))
            {
                this.Controls.Remove(delegateBar);
                this.delegateBar.Dispose();
                return;
            }

            // Appends rather than replaces, so two calls put two names in the bar text.
            this.delegateBar.IconText += " " + userName;
        }

        public virtual void Bind(object dataSource)
        {
        }

        public virtual void ClearBinding()
        {
            ClearBinding(this);
        }

        /// <summary>
        /// Clears bindings on the control and then recurses into every descendant, depth first.
        /// </summary>
        private void ClearBinding(Control control)
        {
            control.DataBindings.Clear();
            foreach (Control item in control.Controls)
            {
                ClearBinding(item);
            }
        }

        void cancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Invoke runs Close on the thread that owns the form's handle when the click
                // arrives from another thread.
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(this.Close));
                }
                else
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
        }

        protected void HandleException(Exception ex)
        {
            UIExceptionHandler.HandleException(ex);
        }

        [Browsable(false)]
        public virtual bool EnabledControls
        {
            get 
            { 
                return m_enabledControls; 
            }

            set
            {
                this.m_enabledControls = value;
                // Only direct children are set. Nested controls follow their parent's disabled
                // state, and the delegate bar is included.
                foreach (Control item in this.Controls)
                {
                    item.Enabled = value;
                }
            }
        }

        [Browsable(false)]
        public bool ShowDelegateBar
        {
            get { return this.delegateBar.Visible; }
            set { this.delegateBar.Visible = value; }
        }

        #region GUI locking methods
        protected override void OnClosing(CancelEventArgs e)
        {
            // While LockUI holds the lock, every close attempt is cancelled, including the one
            // from the cancel button.
            if (m_guiLocked)
            {
                e.Cancel = true;
                return;
            }
            base.OnClosing(e);
        }
        
        public enum ReleaseOption 
        { 
            Close,
            Show,
            LeaveHidden
        }

        public void ReleaseUI(ReleaseOption option)
        {
            try
            {
                if (m_processForm != null)
                {
                    m_processForm.CloseWithoutCancel();
                }
                // The lock must be cleared before the Close below, or OnClosing would cancel it.
                m_guiLocked = false;
                switch (option)
                {
                    case ReleaseOption.Close:
                        this.Close();
                        break;
                    case ReleaseOption.Show:
                        base.Show();
                        break;
                    case ReleaseOption.LeaveHidden:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
        }

        public void LockUI()
        {
            try
            {
                // The form is hidden and the progress form is shown and given this form before the
                // flag is set last. An exception before that point leaves the form hidden but
                // unlocked.
                this.Hide();
                m_processForm = new SimpleProgressForm();
                m_processForm.Show();
                m_processForm.LockedForm = this;
                m_guiLocked = true;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
        }
 
        #endregion
 
        #region EndEdit
        public event System.EventHandler EndEdit;
        public virtual void OnEndEdit()
        {
            // With no subscribers the event field is null, so raising it is skipped.
            if (EndEdit == null)
            {
                return;
            }
            EndEdit(this, EventArgs.Empty);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is the container passed to abHelpProvider's constructor.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseForm));
            this.delegateBar = new SelraNia.Client.UI.CommonControls.IconLabel();
            this.abHelpProvider = new SelraNia.Client.UI.Help.ABHelpProvider(this.components);
            this.SuspendLayout();
            // 
            // delegateBar
            // 
            this.delegateBar.BackColor = System.Drawing.Color.Gold;
            this.delegateBar.BackgroundBorderStyle = SelraNia.Client.UI.CommonControls.BackgroundBorderStyleEnum.Underline;
            this.delegateBar.BackGroundStyle = SelraNia.Client.UI.CommonControls.BackgroundStyleEnum.Gradient;
            this.delegateBar.DistanceFromImage = 2;
            resources.ApplyResources(this.delegateBar, "delegateBar");
            this.delegateBar.FullHeightBackground = true;
            this.delegateBar.HoverBackColor = System.Drawing.Color.DarkGray;
            this.delegateBar.HoverChangeColor = false;
            this.delegateBar.HoverTextColor = System.Drawing.Color.White;
            this.delegateBar.Image = ((System.Drawing.Image)(resources.GetObject("delegateBar.Image")));
            this.delegateBar.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.delegateBar.LineColor = System.Drawing.SystemColors.ControlDarkDark;
            this.delegateBar.Name = "delegateBar";
            this.delegateBar.TabStop = false;
            this.delegateBar.TextBackColor = System.Drawing.Color.Transparent;
            this.delegateBar.TextColor = System.Drawing.Color.Black;
            this.delegateBar.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            // 
            // BaseForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.delegateBar);
            this.DoubleBuffered = true;
            this.KeyPreview = true;
            this.Name = "BaseForm";
            this.ResumeLayout(false);
        }
    }
}
