/*
 * Implements the top block of a document editor: a subject box plus To and CC user pickers, bound
 * to a CDocDataSet through DataBind. The constructor builds the designer controls and then runs
 * Init, which relies on the button captions already being loaded from resources. DataBind keeps
 * the data set in _data, and UpdateValues later writes into it: it sets the subject and resolves
 * recipient ids through that data set. The auto-add checkbox shows an explanatory message box the
 * first time it changes, and its state is exposed through AddSubItemRecipients.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Common.View;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.View.Controls.QADE
{
    public class BasicDetails : BaseControl, 
                                        ISpellCheckable,
                                        IComparable,
                                        ICDocBindable,
                                        Iinfluencable
    {
        /// <summary>
        /// Key of the special fields in the values dictionary
        /// </summary>
        private const long SpecialFieldKey = -1;

        private System.ComponentModel.IContainer components = null;
        private SelraNia.Client.View.CommonControls.EditBox tbSubject;
        private Janus.Windows.EditControls.UIButton btnTo;
        private SelraNia.Client.View.CommonControls.Users.UsersSelectBox tbTo;
        private System.Windows.Forms.Label label1;
        private Janus.Windows.EditControls.UICheckBox chkAutoAdd;
        private System.Windows.Forms.Panel panel1;
        private Janus.Windows.EditControls.UIButton btnCC;
        private SelraNia.Client.View.CommonControls.Users.UsersSelectBox tbCC;

        public BasicDetails()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Set only after the message box returns, so if showing it throws, the next checkbox
        /// change tries again; it is per control instance.
        /// </summary>
        private bool m_autoAddMessageDisplayed = false;
        /// <summary>
        /// Held only so UpdateValues can write the subject and look up the template id; while it is
        /// null, UpdateValues updates only the subject text box and ignores To and CC values.
        /// </summary>
        private CDocDataSet _data;

        #region ISpellCheckable Members

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
                                            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.List<ISpellCheck> SpellCheckables
        {
            get
            {
                // A new list is built on every read, so callers can't change the control's state
                // through it; it is empty when the subject box has spell check turned off.
                System.Collections.Generic.List<ISpellCheck> checkables = new System.Collections.Generic.List<ISpellCheck>();
                if (AllowSpellCheck)
                {
                    checkables.Add(this.tbSubject);
                }
                return checkables;

            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
                                            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowSpellCheck
        {
            get
            {
                return this.tbSubject.AllowSpellCheck;
            }
        }
        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            return -1;
        }
        #endregion

        #region ICDocBindable Members

        public void DataBind(long userID, CDocDataSet data, SelraNia.Common.ClientDataSets.CTemplateDataset templateDataSet)
        {
            // Stored before binding so that UpdateValues calls made after this point work against
            // the same data set the boxes show.
            _data = data;
            this.tbTo.DataBind(userID, data, null);
            this.tbCC.DataBind(userID, data, null);
            this.tbTo.AddAutoComplete();
            this.tbCC.AddAutoComplete();
            // Clearing first lets DataBind be called again for a new document, because WinForms
            // throws if a second binding is added for the same Text property.
            this.tbSubject.DataBindings.Clear();
            // OnPropertyChanged pushes each edit straight into PrimaryDoc.Subject rather than
            // waiting for the box to lose focus.
            this.tbSubject.DataBindings.Add("Text", data.PrimaryDoc, "Subject", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public void UndoDataBind()
        {

        }
        #endregion

        #region Iinfluencable Members

        public void UpdateValues(long userID, Dictionary<long, List<KeyValuePair<string, string>>> fieldsValues)
        {
            // Only the entry under SpecialFieldKey (-1) is read; a missing, null or empty list
            // leaves the control unchanged. Key names are matched without regard to case.
            if (fieldsValues.ContainsKey(SpecialFieldKey)
                && fieldsValues[SpecialFieldKey] != null
                && fieldsValues[SpecialFieldKey].Count > 0)
            {
                foreach (KeyValuePair<string, string> keyValuePair in fieldsValues[SpecialFieldKey])
                {
                    if (keyValuePair.Key.ToLower() == "subject")
                    {
                        if (_data != null)
                        {
                            // The row and the text box are both set, so the box shows the new
                            // subject at once and the row holds it even when the binding hasn't
                            // pushed the change yet.
                            _data.PrimaryDoc.Subject= keyValuePair.Value;
                        }
                        this.tbSubject.Text= (keyValuePair.Value);
                    }
                    else if (_data != null && (keyValuePair.Key.ToLower() == "to" || keyValuePair.Key.ToLower() == "cc"))
                    {
                        // The same code serves both pickers; only the target box differs.
                        CommonControls.Users.UsersSelectBox userSelectBox = (keyValuePair.Key.ToLower() == "to") ? this.tbTo : this.tbCC;
                        List<IResolvable> toUsers = new List<IResolvable>();
                        // copy the resolved users
                        
                        Dictionary<long, string> usersDictionary = TypeHelper.GetNameIDMapperFromFieldDefaults(userID, _data.PrimaryDoc.CustomTemplateID);
                        // The value is a comma-separated id list. For example, "12,7" gives ids 12
                        // and 7; an id missing from the map, or a name the resolver rejects, is
                        // skipped. An item that doesn't parse leaves id at 0, which is then looked
                        // up like any other id.
                        foreach (string item in keyValuePair.Value.Split(new char[] { ',' }))
                        {
                            long id;
                            long.TryParse(item, out id);
                            string name = (usersDictionary.ContainsKey(id)) ? usersDictionary[id] : null;
                            if (!string.IsNullOrEmpty(name))
                            {
                                IResolvable resolvable = UserResolverAgent.Instance.ResolveUserName(name.Trim(),false);
                                if (resolvable != null)
                                {
                                    toUsers.Add(resolvable);
                                }
                            }
                        }
                        // Replaces the picker's whole selection instead of adding to it, so an
                        // empty result clears the box.
                        userSelectBox.ResolvedNames = toUsers;
                    }
                    
                }

            }
        }
        #endregion

        private void Init()
        {
            this.tbSubject.AllowSpellCheck = true;
            // Overrides the false values set in InitializeComponent, which is why Init must run
            // after it.
            this.tbTo.AllowCopyUsers = this.tbCC.AllowCopyUsers = true;
            // Strips trailing dots from the button caption, so a caption such as "To..." gives the
            // label "To"; repeating '.' in the array changes nothing.
            this.tbTo.Label = btnTo.Text.TrimEnd(new char[] { '.', '.', '.' });
            this.tbCC.Label = btnCC.Text.TrimEnd(new char[] { '.', '.', '.' });
        }

        private void ShowAutoAddMessageBoxOnce()
        {
            if (!m_autoAddMessageDisplayed)
            {
                ShowAutoAddMessageBox();
                m_autoAddMessageDisplayed = true;
            }
        }

        private void ShowAutoAddMessageBox()
        {
            LocalizedMessageBox.Show(Properties.Resources.QADEAutoAddMessage,
                Captions.SelraNia, MessageBoxExButtons.OK, true,
                "SelraNia.Client.View.QADE.AutoAddMessage");
        }

        protected override Rectangle GetScaledBounds(Rectangle bounds, SizeF factor, BoundsSpecified specified)
        {
            // Logs the inputs and result of WinForms auto-scaling; the base result is returned
            // unchanged.
            SelraNia.Common.Logging.Log.ClientLog.DebugFormat("bounds: {0}",bounds);
            SelraNia.Common.Logging.Log.ClientLog.DebugFormat("factor: {0}", factor);
            SelraNia.Common.Logging.Log.ClientLog.DebugFormat("specified: {0}", specified);
            Rectangle rect = base.GetScaledBounds(bounds, factor, specified);
            SelraNia.Common.Logging.Log.ClientLog.DebugFormat("rectangle: {0}", rect);
            return rect;
            
        }


        private void btnTo_Click(object sender, EventArgs e)
        {
            try
            {
                // The button's own caption is passed to the picker dialog; any error is reported
                // through UIExceptionHandler instead of escaping the click event.
                this.tbTo.OpenGal(this.btnTo.Text);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void btnCC_Click(object sender, EventArgs e)
        {
            try
            {
                this.tbCC.OpenGal(this.btnCC.Text);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void chkAutoAdd_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs on both checking and unchecking, but the flag limits the message to the
                // first change.
                ShowAutoAddMessageBoxOnce();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool SubjectRightToLeft
        {
            set { tbSubject.RightToLeftOnStartup = value; }
        }

        /// <summary>
        /// Returns true if we should add the sub item recipients automatically
        /// </summary>
        public bool AddSubItemRecipients
        {
            get { return chkAutoAdd.Checked; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Note that tbCC alone gets the VIEWER role; the position and text of each control come
        /// from the resource file through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicDetails));
            this.btnTo = new Janus.Windows.EditControls.UIButton();
            this.label1 = new System.Windows.Forms.Label();
            this.chkAutoAdd = new Janus.Windows.EditControls.UICheckBox();
            this.tbSubject = new SelraNia.Client.View.CommonControls.EditBox();
            this.tbTo = new SelraNia.Client.View.CommonControls.Users.UsersSelectBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCC = new Janus.Windows.EditControls.UIButton();
            this.tbCC = new SelraNia.Client.View.CommonControls.Users.UsersSelectBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnTo
            // 
            resources.ApplyResources(this.btnTo, "btnTo");
            this.btnTo.Name = "btnTo";
            this.btnTo.Click += new System.EventHandler(this.btnTo_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // chkAutoAdd
            // 
            resources.ApplyResources(this.chkAutoAdd, "chkAutoAdd");
            this.chkAutoAdd.Name = "chkAutoAdd";
            this.chkAutoAdd.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.chkAutoAdd.CheckedChanged += new System.EventHandler(this.chkAutoAdd_CheckedChanged);
            // 
            // tbSubject
            // 
            resources.ApplyResources(this.tbSubject, "tbSubject");
            this.tbSubject.Name = "tbSubject";
            this.tbSubject.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // tbTo
            // 
            this.tbTo.AllowCopyUsers = false;
            resources.ApplyResources(this.tbTo, "tbTo");
            this.tbTo.BackColor = System.Drawing.Color.Transparent;
            this.tbTo.Name = "tbTo";
            this.tbTo.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Blue;
            this.tbTo.Office2007CustomColor = System.Drawing.Color.Empty;
            this.tbTo.SelectionMode = SelraNia.Client.View.CommonControls.Users.UserSelectionMode.MultipleUsers;
            this.tbTo.ShowButtonText = false;
            this.tbTo.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCC);
            this.panel1.Controls.Add(this.tbCC);
            this.panel1.Controls.Add(this.btnTo);
            this.panel1.Controls.Add(this.chkAutoAdd);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.tbSubject);
            this.panel1.Controls.Add(this.tbTo);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnCC
            // 
            resources.ApplyResources(this.btnCC, "btnCC");
            this.btnCC.Name = "btnCC";
            this.btnCC.TabStop = false;
            this.btnCC.Click += new System.EventHandler(this.btnCC_Click);
            // 
            // tbCC
            // 
            this.tbCC.AllowCopyUsers = false;
            resources.ApplyResources(this.tbCC, "tbCC");
            this.tbCC.BackColor = System.Drawing.Color.Transparent;
            this.tbCC.Name = "tbCC";
            this.tbCC.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Blue;
            this.tbCC.Office2007CustomColor = System.Drawing.Color.Empty;
            this.tbCC.Role = SelraNia.Common.Types.DocRightsEnum.VIEWER;
            this.tbCC.SelectionMode = SelraNia.Client.View.CommonControls.Users.UserSelectionMode.MultipleUsers;
            this.tbCC.ShowButtonText = false;
            this.tbCC.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // BasicDetails
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(233, 62);
            this.Name = "BasicDetails";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
