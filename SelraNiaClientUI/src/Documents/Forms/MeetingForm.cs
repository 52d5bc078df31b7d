/*
 * Shows a meeting document as read-only HTML in a viewer on the General Info tab, filled by Bind
 * after the base binding runs. The constructor removes the custom fields tab and hides or disables
 * priority, send, options, edit details, sub-document editing and reminders. On Windows version
 * 5.0, or 5.1 with no service pack or with service pack 1, the first charset meta tag is stripped
 * from the HTML before display.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Web;

using SelraNia.Client.UI.CommonControls;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using Janus.Windows.GridEX;
using SharedResources=SelraNia.Shared.Resources;

namespace SelraNia.Client.UI.Documents.Forms
{
    public class MeetingForm : BaseDocForm
    {
        #region Designer
        #region private HTMLViewerPanel htmlViewerPanel1;
        private HTMLViewerPanel htmlViewerPanel1;
        #endregion
        #region private IContainer components
        private IContainer components;
        #endregion
        #endregion







        #region MeetingForm()
        public MeetingForm()
        {
            InitializeComponent();

            // The custom fields tab is taken off the tab control entirely rather than hidden.
            tabControl1.TabPages.Remove(tabPageCustomFields);
            tsbHighPriority.Visible =
            tsbLowPriority.Visible =
            btnSend.Visible = false;

            btnOptions.Visible =
            btnOptions.Enabled = false;

            tsbEditDetails.Visible = false;

            disableEditSubDocs();
            RecipientsReminderVisible = false;
            RemindersPanel.Visible = false;

            DisableDoubleClick();

        }
        #endregion

        #region protected override void Dispose( bool disposing )
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region private void InitializeComponent()
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeetingForm));
            this.htmlViewerPanel1 = new SelraNia.Client.UI.CommonControls.HTMLViewerPanel();
            this.tabControl1.SuspendLayout();
            this.tabPageGeneralInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.AccessibleDescription = resources.GetString("tabControl1.AccessibleDescription");
            this.tabControl1.AccessibleName = resources.GetString("tabControl1.AccessibleName");
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControl1.BackgroundImage")));
            this.tabControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControl1.ImeMode")));
            this.tabControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControl1.RightToLeft")));
            // 
            // tabPageGeneralInfo
            // 
            this.tabPageGeneralInfo.AccessibleDescription = resources.GetString("tabPageGeneralInfo.AccessibleDescription");
            this.tabPageGeneralInfo.AccessibleName = resources.GetString("tabPageGeneralInfo.AccessibleName");
            resources.ApplyResources(this.tabPageGeneralInfo, "tabPageGeneralInfo");
            this.tabPageGeneralInfo.BackColor = System.Drawing.Color.Gray;
            this.tabPageGeneralInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageGeneralInfo.BackgroundImage")));
            this.tabPageGeneralInfo.Controls.Add(this.htmlViewerPanel1);
            this.tabPageGeneralInfo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageGeneralInfo.ImeMode")));
            this.tabPageGeneralInfo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageGeneralInfo.RightToLeft")));
            // 
            // tabPageAttachments
            // 
            this.tabPageAttachments.AccessibleDescription = resources.GetString("tabPageAttachments.AccessibleDescription");
            this.tabPageAttachments.AccessibleName = resources.GetString("tabPageAttachments.AccessibleName");
            resources.ApplyResources(this.tabPageAttachments, "tabPageAttachments");
            this.tabPageAttachments.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageAttachments.BackgroundImage")));
            this.tabPageAttachments.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageAttachments.ImeMode")));
            this.tabPageAttachments.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageAttachments.RightToLeft")));
            // 
            // tabPageActivities
            // 
            this.tabPageActivities.AccessibleDescription = resources.GetString("tabPageActivities.AccessibleDescription");
            this.tabPageActivities.AccessibleName = resources.GetString("tabPageActivities.AccessibleName");
            resources.ApplyResources(this.tabPageActivities, "tabPageActivities");
            this.tabPageActivities.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageActivities.BackgroundImage")));
            this.tabPageActivities.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageActivities.ImeMode")));
            this.tabPageActivities.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageActivities.RightToLeft")));
            // 
            // tabPageCustomFields
            // 
            this.tabPageCustomFields.AccessibleDescription = resources.GetString("tabPageCustomFields.AccessibleDescription");
            this.tabPageCustomFields.AccessibleName = resources.GetString("tabPageCustomFields.AccessibleName");
            resources.ApplyResources(this.tabPageCustomFields, "tabPageCustomFields");
            this.tabPageCustomFields.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageCustomFields.BackgroundImage")));
            this.tabPageCustomFields.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageCustomFields.ImeMode")));
            this.tabPageCustomFields.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageCustomFields.RightToLeft")));
            // 
            // tabPageSubDocs
            // 
            this.tabPageSubDocs.AccessibleDescription = resources.GetString("tabPageSubDocs.AccessibleDescription");
            this.tabPageSubDocs.AccessibleName = resources.GetString("tabPageSubDocs.AccessibleName");
            resources.ApplyResources(this.tabPageSubDocs, "tabPageSubDocs");
            this.tabPageSubDocs.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageSubDocs.BackgroundImage")));
            this.tabPageSubDocs.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageSubDocs.ImeMode")));
            this.tabPageSubDocs.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageSubDocs.RightToLeft")));
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // htmlViewerPanel1
            // 
            this.htmlViewerPanel1.AccessibleDescription = resources.GetString("htmlViewerPanel1.AccessibleDescription");
            this.htmlViewerPanel1.AccessibleName = resources.GetString("htmlViewerPanel1.AccessibleName");
            resources.ApplyResources(this.htmlViewerPanel1, "htmlViewerPanel1");
            this.htmlViewerPanel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("htmlViewerPanel1.BackgroundImage")));
            this.htmlViewerPanel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("htmlViewerPanel1.ImeMode")));
            this.htmlViewerPanel1.Name = "htmlViewerPanel1";
            this.htmlViewerPanel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("htmlViewerPanel1.RightToLeft")));
            // 
            // MeetingForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CanEditDetails = true;
            this.Heading = "פגישה";
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Icon = SelraNia.Client.Resources.Graphics.ImagesByContext.FormIcons.Meeting;
            this.Name = "MeetingForm";
            this.tabControl1.ResumeLayout(false);
            this.tabPageGeneralInfo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion


        #region public string MeetingHTML
        /// <summary>
        /// The property is write-only, so the HTML goes straight to the viewer and cannot be read
        /// back from the form.
        /// </summary>
        public string MeetingHTML
        {
            set { htmlViewerPanel1.SetHTML = value; }
        }
        #endregion;

        #region public bool IsDraft
        /// <summary>
        /// Save being enabled doubles as the draft flag. Setting it true also relabels Publish from
        /// resources, while setting it false leaves that text unchanged.
        /// </summary>
        public bool IsDraft
        {
            get { return btnSave.Enabled; }
            set
            {
                btnSave.Enabled = value;
                if (value)
                    this.btnPublish.Text = global::SelraNia.Client.UI.Properties.Resources.Publish;
            }
        }
        #endregion


        #region private static bool isOldSystem
        /// <summary>
        /// This is evaluated once, when the type is first used, so every meeting form in the
        /// process shares one result.
        /// </summary>
        private static bool isOldSystem = IsOldSystem();
        #endregion

        #region private static Regex reCharset
        /// <summary>
        /// Matches one whole meta http-equiv tag that mentions charset; [^&lt;]* keeps the match
        /// from running into the next tag.
        /// </summary>
        private static Regex reCharset = new Regex("<meta http-equiv[^<]*charset[^<]*>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion

        #region public override void Bind(CDocDataSet docDataSet)
        /// <summary>
        /// Binds the meeting details to the meeting open form.
        /// </summary>
        /// <param name="docDataSet">CDocDataSet object</param>
        public override void Bind(CDocDataSet docDataSet)
        {
            base.Bind(docDataSet);
            MeetingHTML = GetHtml(docDataSet);
        }

        #endregion

        #region private string GetHtml(CDocDataSet docDataSet)
        private string GetHtml(CDocDataSet docDataSet)
        {
            // Only row 0 of Docs is read, so the data set must hold at least one document, and the
            // count of 1 strips only the first match.
            return isOldSystem ? reCharset.Replace(docDataSet.Docs[0].DescriptionHTML, string.Empty, 1) : docDataSet.Docs[0].DescriptionHTML;
        }
        #endregion

        #region private static bool IsOldSystem()
        private static bool IsOldSystem()
        {
            bool result = false;
            OperatingSystem osInfo = Environment.OSVersion;
            // Example: on version 5.1, the ServicePack text "Service Pack 1" splits into three
            // words, the last parses to 1, and the result is true. "Service Pack 2" gives false,
            // and a major version of 6 skips this branch.
            if (osInfo.Version.Major == 5)
            {
                if (osInfo.Version.Minor == 0)
                    result = true;
                else
                    if (osInfo.Version.Minor == 1)
                    {
                        // On 5.1 an empty service pack string counts as old, while a last word
                        // that is not a number leaves the result false.
                        if (string.IsNullOrEmpty(osInfo.ServicePack))
                            result = true;
                        else
                        {
                            string[] splitedDW = osInfo.ServicePack.Split(' ');
                            int servicepack;
                            if (int.TryParse(splitedDW[splitedDW.GetUpperBound(0)], out servicepack))
                                if (servicepack == 1)
                                    result = true;
                        }
                    }

            }
            return result;
        }
        #endregion

        #region override protected string HelpTopic
        override protected string HelpTopic
        {
            get { return @"working_with_selrania_in_word/working_with_published_documents.html"; }
        }
        #endregion

    }
}
