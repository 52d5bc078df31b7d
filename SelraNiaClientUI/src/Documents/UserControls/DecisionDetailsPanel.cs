/*
 * Builds a decision details panel by placing a DecisionDetailsInfoPane in the base class's details
 * pane and binding its controls to the Docs table of a CDocDataSet. Bind adds these bindings and
 * ClearBinding removes them, so the two calls must alternate.
 */
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.UI.HtmlEditor;

namespace SelraNia.Client.UI.Documents.UserControls
{
    public partial class DecisionDetailsPanel : BaseDocDetailsPanel
    {
        #region Designer Implementation

        public DecisionDetailsPanel()
            : base()
        {
            InitializeComponent();
        }

        public DecisionDetailsPanel(EditorType editingType)
            : base(editingType)
        {

            InitializeComponent();
            infoPane = new DecisionDetailsInfoPane();
            infoPane.Dock = DockStyle.Fill;
            this.DetailsPane.Controls.Add(infoPane);
            this.SplitterDistance = 220;
            infoPane.Dock = DockStyle.Fill;
            this.FieldsTableLayoutPanel = infoPane.tableLayoutPanel1;
            // Sharing the panel's BindingContext gives the pane's bound controls the same currency
            // managers, so they follow the same current Docs row as the panel.
            infoPane.BindingContext = this.BindingContext;
        }

        #endregion

        #region Public

        public override void Bind(CDocDataSet dataSet)
        {
            base.Bind(dataSet);
            if (dataSet != null && this.DetailsPane != null)
            {
                // DO BINDINGS

                infoPane.txtDecidedBy.DataBindings.Add("Text", dataSet, "Docs.DecidedBy");

                infoPane.datePickerFrom.DataBindings.Add("BindableValue", dataSet, "Docs.DecidedOn");
                infoPane.datePickerAffectiveOf.DataBindings.Add("BindableValue", dataSet, "Docs.StartDate");
            }
        }

        /// <summary>
        /// This must run before the next Bind, because DataBindings.Add throws when a property such
        /// as Text is already bound on the same control.
        /// </summary>
        public override void ClearBinding()
        {
            base.ClearBinding();
            infoPane.txtDecidedBy.DataBindings.Clear();

            infoPane.datePickerFrom.DataBindings.Clear();
            infoPane.datePickerAffectiveOf.DataBindings.Clear();
        }

        #endregion

    }


}
