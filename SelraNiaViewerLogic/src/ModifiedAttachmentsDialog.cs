/*
 * Asks the user what to do with one or more modified attachments: replace the existing attachment,
 * add the modified one as new, or ignore it. Init creates the controls, so it must run before the
 * form is shown. It also picks the English or right-to-left Hebrew control set from the language
 * code and fills the message from the attachment list. After OK or Cancel closes the form,
 * GetAction reads the chosen radio button of the visible language.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SelraNia.Viewer.Logic.Strings;

namespace SelraNia.Viewer.Logic
{
    public class ModifiedAttachmentsDialog : Form
    {
        /// <summary>
        /// Set by Init; decides which control set GetAction reads.
        /// </summary>
        public bool IsHebrew { get; set; }

        /// <summary>
        /// lang must not be null, since ToLower is called on it; any code starting with "he", in
        /// any case, selects Hebrew.
        /// </summary>
        public void Init(string lang, List<OpenAttachment> attachments)
        {
            InitializeComponent();

            // These locals point at the visible language's controls, so the text updates below
            // touch only that set.
            var labelMsg = this.labelMsgEnglish;
            var radioButtonReplace = radioButtonReplaceEnglish;
            var radioButtonAdd = radioButtonAddEnglish;

            if (lang.ToLower().StartsWith("he"))
            {
                IsHebrew = true;
                // panelHebrew sits inside englishPanel at its origin with the same size, so making
                // it visible covers the English controls.
                this.panelHebrew.Visible = true;
                labelMsg = this.labelMsgHebrew;
                radioButtonReplace = radioReplaceHebrew;
                radioButtonAdd = radioButtonAddHebrew;
            }

            // With one attachment, its FileName replaces {0} in the designer text; with several,
            // all three texts come from the Strings resources in he-IL or en-US; with none, the
            // designer text is kept.
            if(attachments.Count == 1)
                labelMsg.Text = string.Format(labelMsg.Text, attachments[0].FileName);
            else if (attachments.Count > 1)
            {
                var cultureInfo = new System.Globalization.CultureInfo(this.IsHebrew ? "he-IL" : "en-US");
                labelMsg.Text = Strings.Strings.ResourceManager.GetString("AttachmentsWereModified", cultureInfo);
                radioButtonReplace.Text = Strings.Strings.ResourceManager.GetString("ReplaceAttachments", cultureInfo);
                radioButtonAdd.Text = Strings.Strings.ResourceManager.GetString("AddNewAttachments", cultureInfo);
            }

            if (IsHebrew)
            {
                // Keeps the Hebrew label's right edge at x = 321 after its text changes width;
                // with the designer width 99 this gives X = 222, the designer position.
                labelMsg.Location = new Point
                {
                    Y = labelMsg.Location.Y,
                    X = 321 - labelMsg.Size.Width
                };
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so that a ShowDialog caller can tell which button
            // was pressed.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        public AttachmentActionEnum GetAction()
        {
            // Ignore is the result when neither Replace nor Add is checked in the visible set;
            // Replace starts checked in both sets.
            var action = AttachmentActionEnum.Ignore;
            if (IsHebrew)
            {
                if(this.radioReplaceHebrew.Checked)
                    action = AttachmentActionEnum.Replace;
                else if (this.radioButtonAddHebrew.Checked)
                    action = AttachmentActionEnum.Add;
            }
            else
            {
                if (this.radioButtonReplaceEnglish.Checked)
                    action = AttachmentActionEnum.Replace;
                else if (this.radioButtonAddEnglish.Checked)
                    action = AttachmentActionEnum.Add;
            }
            return action;
        }

        #region designer
        private IContainer components;
        private Panel englishPanel;
        private Button englishOKButton;
        private Button englishCancelButton;
        private Label labelMsgEnglish;
        private Label label2;
        private RadioButton radioButtonAddEnglish;
        private RadioButton radioButtonIgnoreEnglish;
        private RadioButton radioButtonReplaceEnglish;
        private Panel panelHebrew;
        private RadioButton radioButtonAddHebrew;
        private RadioButton radioButtonIgnoreHebrew;
        private RadioButton radioReplaceHebrew;
        private Label label3;
        private Label labelMsgHebrew;
        private Button buttonCancelHebrew;
        private Button buttonOKHebrew;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.englishPanel = new System.Windows.Forms.Panel();
            this.panelHebrew = new System.Windows.Forms.Panel();
            this.radioButtonAddHebrew = new System.Windows.Forms.RadioButton();
            this.radioButtonIgnoreHebrew = new System.Windows.Forms.RadioButton();
            this.radioReplaceHebrew = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.labelMsgHebrew = new System.Windows.Forms.Label();
            this.buttonCancelHebrew = new System.Windows.Forms.Button();
            this.buttonOKHebrew = new System.Windows.Forms.Button();
            this.radioButtonAddEnglish = new System.Windows.Forms.RadioButton();
            this.radioButtonIgnoreEnglish = new System.Windows.Forms.RadioButton();
            this.radioButtonReplaceEnglish = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.labelMsgEnglish = new System.Windows.Forms.Label();
            this.englishCancelButton = new System.Windows.Forms.Button();
            this.englishOKButton = new System.Windows.Forms.Button();
            this.englishPanel.SuspendLayout();
            this.panelHebrew.SuspendLayout();
            this.SuspendLayout();
            // 
            // englishPanel
            // 
            this.englishPanel.Controls.Add(this.panelHebrew);
            this.englishPanel.Controls.Add(this.radioButtonAddEnglish);
            this.englishPanel.Controls.Add(this.radioButtonIgnoreEnglish);
            this.englishPanel.Controls.Add(this.radioButtonReplaceEnglish);
            this.englishPanel.Controls.Add(this.label2);
            this.englishPanel.Controls.Add(this.labelMsgEnglish);
            this.englishPanel.Controls.Add(this.englishCancelButton);
            this.englishPanel.Controls.Add(this.englishOKButton);
            this.englishPanel.Location = new System.Drawing.Point(-4, -3);
            this.englishPanel.Name = "englishPanel";
            this.englishPanel.Size = new System.Drawing.Size(344, 254);
            this.englishPanel.TabIndex = 0;
            // 
            // panelHebrew
            // 
            this.panelHebrew.Controls.Add(this.radioButtonAddHebrew);
            this.panelHebrew.Controls.Add(this.radioButtonIgnoreHebrew);
            this.panelHebrew.Controls.Add(this.radioReplaceHebrew);
            this.panelHebrew.Controls.Add(this.label3);
            this.panelHebrew.Controls.Add(this.labelMsgHebrew);
            this.panelHebrew.Controls.Add(this.buttonCancelHebrew);
            this.panelHebrew.Controls.Add(this.buttonOKHebrew);
            this.panelHebrew.Location = new System.Drawing.Point(0, 0);
            this.panelHebrew.Name = "panelHebrew";
            this.panelHebrew.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.panelHebrew.Size = new System.Drawing.Size(344, 254);
            this.panelHebrew.TabIndex = 7;
            this.panelHebrew.Visible = false;
            // 
            // radioButtonAddHebrew
            // 
            this.radioButtonAddHebrew.AutoSize = true;
            this.radioButtonAddHebrew.Location = new System.Drawing.Point(189, 105);
            this.radioButtonAddHebrew.Name = "radioButtonAddHebrew";
            this.radioButtonAddHebrew.Size = new System.Drawing.Size(129, 17);
            this.radioButtonAddHebrew.TabIndex = 6;
            this.radioButtonAddHebrew.Text = "הוסף כצרופה חדשה.";
            this.radioButtonAddHebrew.UseVisualStyleBackColor = true;
            // 
            // radioButtonIgnoreHebrew
            // 
            this.radioButtonIgnoreHebrew.AutoSize = true;
            this.radioButtonIgnoreHebrew.Location = new System.Drawing.Point(255, 82);
            this.radioButtonIgnoreHebrew.Name = "radioButtonIgnoreHebrew";
            this.radioButtonIgnoreHebrew.Size = new System.Drawing.Size(63, 17);
            this.radioButtonIgnoreHebrew.TabIndex = 5;
            this.radioButtonIgnoreHebrew.Text = "התעלם.";
            this.radioButtonIgnoreHebrew.UseVisualStyleBackColor = true;
            // 
            // radioReplaceHebrew
            // 
            this.radioReplaceHebrew.AutoSize = true;
            this.radioReplaceHebrew.Checked = true;
            this.radioReplaceHebrew.Location = new System.Drawing.Point(118, 59);
            this.radioReplaceHebrew.Name = "radioReplaceHebrew";
            this.radioReplaceHebrew.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.radioReplaceHebrew.Size = new System.Drawing.Size(200, 17);
            this.radioReplaceHebrew.TabIndex = 4;
            this.radioReplaceHebrew.TabStop = true;
            this.radioReplaceHebrew.Text = "החלף צרופה קיימת בצרופה חדשה.";
            this.radioReplaceHebrew.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(226, 43);
            this.label3.Name = "label3";
            this.label3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label3.Size = new System.Drawing.Size(95, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "יש לבחור פעולה:";
            // 
            // labelMsgHebrew
            // 
            this.labelMsgHebrew.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMsgHebrew.AutoSize = true;
            this.labelMsgHebrew.Location = new System.Drawing.Point(222, 22);
            this.labelMsgHebrew.Name = "labelMsgHebrew";
            this.labelMsgHebrew.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelMsgHebrew.Size = new System.Drawing.Size(99, 13);
            this.labelMsgHebrew.TabIndex = 2;
            this.labelMsgHebrew.Text = "הצרופה {0} שונתה";
            // 
            // buttonCancelHebrew
            // 
            this.buttonCancelHebrew.Location = new System.Drawing.Point(13, 217);
            this.buttonCancelHebrew.Name = "buttonCancelHebrew";
            this.buttonCancelHebrew.Size = new System.Drawing.Size(75, 23);
            this.buttonCancelHebrew.TabIndex = 1;
            this.buttonCancelHebrew.Text = "ביטול";
            this.buttonCancelHebrew.UseVisualStyleBackColor = true;
            this.buttonCancelHebrew.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOKHebrew
            // 
            this.buttonOKHebrew.Location = new System.Drawing.Point(94, 217);
            this.buttonOKHebrew.Name = "buttonOKHebrew";
            this.buttonOKHebrew.Size = new System.Drawing.Size(75, 23);
            this.buttonOKHebrew.TabIndex = 0;
            this.buttonOKHebrew.Text = "אישור";
            this.buttonOKHebrew.UseVisualStyleBackColor = true;
            this.buttonOKHebrew.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // radioButtonAddEnglish
            // 
            this.radioButtonAddEnglish.AutoSize = true;
            this.radioButtonAddEnglish.Location = new System.Drawing.Point(23, 108);
            this.radioButtonAddEnglish.Name = "radioButtonAddEnglish";
            this.radioButtonAddEnglish.Size = new System.Drawing.Size(265, 17);
            this.radioButtonAddEnglish.TabIndex = 6;
            this.radioButtonAddEnglish.TabStop = true;
            this.radioButtonAddEnglish.Text = "Add the modified attachment as a new attachment.";
            this.radioButtonAddEnglish.UseVisualStyleBackColor = true;
            // 
            // radioButtonIgnoreEnglish
            // 
            this.radioButtonIgnoreEnglish.AutoSize = true;
            this.radioButtonIgnoreEnglish.Location = new System.Drawing.Point(23, 85);
            this.radioButtonIgnoreEnglish.Name = "radioButtonIgnoreEnglish";
            this.radioButtonIgnoreEnglish.Size = new System.Drawing.Size(58, 17);
            this.radioButtonIgnoreEnglish.TabIndex = 5;
            this.radioButtonIgnoreEnglish.TabStop = true;
            this.radioButtonIgnoreEnglish.Text = "Ignore.";
            this.radioButtonIgnoreEnglish.UseVisualStyleBackColor = true;
            // 
            // radioButtonReplaceEnglish
            // 
            this.radioButtonReplaceEnglish.AutoSize = true;
            this.radioButtonReplaceEnglish.Checked = true;
            this.radioButtonReplaceEnglish.Location = new System.Drawing.Point(23, 62);
            this.radioButtonReplaceEnglish.Name = "radioButtonReplaceEnglish";
            this.radioButtonReplaceEnglish.Size = new System.Drawing.Size(283, 17);
            this.radioButtonReplaceEnglish.TabIndex = 4;
            this.radioButtonReplaceEnglish.TabStop = true;
            this.radioButtonReplaceEnglish.Text = "Replace the existing attachment with the modified one.";
            this.radioButtonReplaceEnglish.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Please select an action:";
            // 
            // labelMsgEnglish
            // 
            this.labelMsgEnglish.AutoSize = true;
            this.labelMsgEnglish.Location = new System.Drawing.Point(20, 12);
            this.labelMsgEnglish.Name = "labelMsgEnglish";
            this.labelMsgEnglish.Size = new System.Drawing.Size(163, 13);
            this.labelMsgEnglish.TabIndex = 2;
            this.labelMsgEnglish.Text = "The attachment {0} was modified";
            // 
            // englishCancelButton
            // 
            this.englishCancelButton.Location = new System.Drawing.Point(263, 217);
            this.englishCancelButton.Name = "englishCancelButton";
            this.englishCancelButton.Size = new System.Drawing.Size(75, 23);
            this.englishCancelButton.TabIndex = 1;
            this.englishCancelButton.Text = "Cancel";
            this.englishCancelButton.UseVisualStyleBackColor = true;
            this.englishCancelButton.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // englishOKButton
            // 
            this.englishOKButton.Location = new System.Drawing.Point(182, 217);
            this.englishOKButton.Name = "englishOKButton";
            this.englishOKButton.Size = new System.Drawing.Size(75, 23);
            this.englishOKButton.TabIndex = 0;
            this.englishOKButton.Text = "OK";
            this.englishOKButton.UseVisualStyleBackColor = true;
            this.englishOKButton.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // ModifiedAttachmentsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(337, 249);
            this.ControlBox = false;
            this.Controls.Add(this.englishPanel);
            this.Name = "ModifiedAttachmentsDialog";
            this.englishPanel.ResumeLayout(false);
            this.englishPanel.PerformLayout();
            this.panelHebrew.ResumeLayout(false);
            this.panelHebrew.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion designer
    }
}
