/*
 * Holds the decision fields (a decided-by text box and two date combos) and a template-fields
 * area, with write-only switches that show or hide that area and its title. The controls are
 * public fields so the owning panel can bind data to them directly.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Documents.UserControls
{
    public partial class DecisionDetailsInfoPane : SelraNia.Client.UI.CommonControls.BaseUserControl
    {
        #region Designer stuff

        public DecisionDetailsInfoPane()
            : base()
        {
            InitializeComponent();
            // Add this code to allow the Control to support transparency.
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);

        }

        #endregion

        private void SetMinimumDates()
        {
            datePickerAffectiveOf.MinDate = DateTime.Today;
            datePickerFrom.MinDate = DateTime.Today;
        }

        public bool ShowTemplateFieldsPanel
        {
            set
            {
                // Hides the whole template area, including its title and field table;
                // ShowTemplateFieldsPanelTitle toggles only the title.
                templateFieldsPanel.Visible = value;
            }
        }
        public bool ShowTemplateFieldsPanelTitle
        {
            set
            {
                lblTemplateFieldsTitle.Visible = value;
            }
        }


    }
}
