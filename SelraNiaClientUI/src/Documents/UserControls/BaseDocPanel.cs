/*
 * Base panel for document views. Bind(object) forwards a CDocDataSet to a typed Bind overload that
 * derived panels override, and other sources reach only the base Bind. The static
 * AddTemplateFields clears a TableLayoutPanel, then lays out one label plus one template field per
 * entry, placing user fields on their own row below the label, across both columns. The instance
 * overload does the same on the panel's tableLayoutPanel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Documents.TemplateFields;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.UI.Documents.UserControls
{
    public class BaseDocPanel : BaseUserControl
    {
        protected TableLayoutPanel tableLayoutPanel;

        public BaseDocPanel()
        {
            InitializeComponent();
        }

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

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDocPanel));
            resources.ApplyResources(this, "$this");
            this.Name = "BaseDocPanel";
            this.ResumeLayout(false);

        }

        #endregion

        #region OVERRIDDEN
        /// <summary>
        /// Empty hook; derived panels override it to bind their controls to the dataset.
        /// </summary>
        public virtual void Bind(CDocDataSet dataSource)
        {
        }

        public override void Bind(object dataSource)
        {
            // The base Bind runs for every source, before the typed overload.
            base.Bind(dataSource);

            CDocDataSet ds = dataSource as CDocDataSet;

            if (ds != null)
            {
                Bind(ds);
            }
        }
        
        public void AddTemplateFields(BaseTemplateField[] templateFields, bool isCompleteDoc)
        {
            AddTemplateFields(tableLayoutPanel, templateFields, isCompleteDoc);
        }
        #endregion

        #region STATIC

        public static void AddTemplateFields(TableLayoutPanel layoutPanel, BaseTemplateField[] templateFields,
                                     bool isCompleteDoc)
        {
            int index = 0;

            // remove any old items...
            RemoveTemplateFields(layoutPanel);

            // Old fields are removed before this check, so passing null just empties the panel.
            if (templateFields == null)
            {
                return;
            }

            // create the fields of the template
            layoutPanel.SuspendLayout();
            layoutPanel.AutoScroll = true;
            layoutPanel.RowCount = templateFields.Length;

            foreach (BaseTemplateField item in templateFields)
            {
                // These locals are fixed. As a result every field is shown, every label and
                // ordinary field is enabled, and a user field is enabled only when isCompleteDoc
                // is false.
                int visible = 1;
                bool isHyperLink = false; ;
                bool enable = true;

                if (visible == 1)
                {
                    Label lbl = CreateLabel(item.FieldName);
                    layoutPanel.Controls.Add(lbl, 0, index);
                    lbl.AutoSize = false;
                    lbl.TextAlign = ContentAlignment.MiddleLeft;
                    lbl.BackColor = Color.Transparent;

                    if (item.IsMandatory)
                    {
                        // Mandatory fields are marked with a bold label.
                        lbl.Font = new Font(lbl.Font, FontStyle.Bold);
                    }

                    lbl.Enabled = enable && !isHyperLink;

                    item.Enabled = enable;
                    item.BackColor = Color.Transparent;

                    // Layout example for [text, user, text]: the first text label and field share
                    // row 0. The user label takes row 1 and its field row 2 across both columns,
                    // and the last text field uses row 3. index always points at the next free
                    // row.
                    if (!(item is UserTemplateField))
                    {
                        layoutPanel.Controls.Add(item, 1, index);
                        item.Size = new Size(100, 21);
                        index += 1;
                    }
                    else
                    {
                        layoutPanel.Controls.Add(item, 0, index + 1);

                        layoutPanel.SetColumnSpan(item, 2);
                        item.Size = new Size(100, 21);
                        item.Enabled = enable && !isHyperLink && !isCompleteDoc;
                        index += 2;
                    }

                    // Docking to the top stretches the field across its cell, so the 100x21 size
                    // set above mainly fixes the height.
                    item.Dock = DockStyle.Top;
                }
            }

            layoutPanel.ResumeLayout();
        }

        private static Label CreateLabel(string labelText)
        {
            // The label shows the field name followed by a colon, for example "Subject:".
            Label label =
                new Label()
                    {
                        Text = labelText + ":",
                        TextAlign = ContentAlignment.MiddleLeft,
                        AutoSize = true
                    };

            return label;
        }

        private static void RemoveTemplateFields(TableLayoutPanel layoutPanel)
        {
            layoutPanel.SuspendLayout();
            // The controls are copied to an array first because removing them while enumerating
            // layoutPanel.Controls would change the collection under the loop.
            Control[] controls = new Control[layoutPanel.Controls.Count];
            layoutPanel.Controls.CopyTo(controls, 0);
            foreach (Control c in controls)
            {
                // Template fields drop their data bindings before removal so they stop writing to
                // the bound row; labels and any other controls are removed as well.
                if (c is BaseTemplateField)
                {
                    ((BaseTemplateField)c).ClearBinding();
                }

                layoutPanel.Controls.Remove(c);
            }

            layoutPanel.Controls.Clear();
            layoutPanel.ResumeLayout();
        }
        #endregion
    }
}
