/*
 * Lets the user pick what a printout of an item or a document includes, backed by options that
 * PrintOptionsManager loads and saves. The constructor fixes the mode from the data set's primary
 * doc. On Load the matching options object (DocPrintOptions or ItemPrintOptions) is loaded and
 * FillDialog copies it into the controls. The OK and Print buttons, and the Return key, call
 * SaveChanges, which writes the controls back through SaveDialog and persists the object. Checkbox
 * handlers only enable or disable the dependent controls.
 */
using System;
using System.Windows.Forms;

using SelraNia.Client.Logic.Print;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DocPreview;

namespace SelraNia.Client.View.Dialogs
{
    /// <summary>
    /// This dialog lets you choose what is included when printing an item or a document.
    /// </summary>
    public partial class PrintOptionsDialog : Form
    {
        /// <summary>
        /// Data set whose primary doc picks the mode and whose TopDisplayedActivities seeds the
        /// update counts when stored options hold -1.
        /// </summary>
        private readonly CDocDataSet _data;
        /// <summary>
        /// Set only in item mode, during Load; stays null in doc mode.
        /// </summary>
        private ItemPrintOptions _printOptionsItem;
        /// <summary>
        /// Set only in doc mode, during Load; stays null in item mode.
        /// </summary>
        private DocPrintOptions _printOptionsDoc;
        /// <summary>
        /// Decided once, in the constructor; every later branch between doc and item options reads
        /// this flag.
        /// </summary>
        private readonly bool _isDoc;


        /// <summary>
        /// Initializes a new instance of the <see cref="PrintOptionsDialog"/> class.
        /// </summary>
        public PrintOptionsDialog(CDocDataSet data)
        {
            InitializeComponent();

            _data = data;
            _printOptionsItem = null;
            _printOptionsDoc = null;
            // Doc mode holds only when DocType equals 2; any other value, including an unset one,
            // gives item mode.
            _isDoc = (_data.PrimaryDoc.DocType == 2);

        }

        /// <summary>
        /// Fills the dialog from the specified print options.
        /// </summary>
        /// <param name="item">The print options.</param>
        private void FillDialog(PrintOptions item)
        {
            ItemLatestUpdatesCheckBox.Checked = item.ItemDisplayUpdates;
            ItemAttacmentsCheckBox.Checked = item.ItemDisplayAttachments;
            ItemAttributesCheckBox.Checked = item.ItemDisplayAttributes;
            ItemNumericUpDown.Enabled = ItemLatestUpdatesCheckBox.Checked;
            // -1 in the stored count is handled apart: the spinner shows TopDisplayedActivities
            // (for example 5), or 0 if that is -1, and the box is unchecked. Unchecking fires the
            // CheckedChanged handler, which disables the spinner again.
            if (item.ItemNumUpdates == -1)
            {
                ItemNumericUpDown.Value = _data.TopDisplayedActivities > -1 ? _data.TopDisplayedActivities : 0;
                ItemLatestUpdatesCheckBox.Checked = false;
            }
            else
            {
                // NumericUpDown throws ArgumentOutOfRangeException for a value outside its
                // Minimum..Maximum; Load's catch handles it and skips the remaining setup.
                ItemNumericUpDown.Value = item.ItemNumUpdates;
            }

            SubItemsDisplayCheckBox.Checked = item.SubItemDisplaySubItems;
            SubItemsLatestUpdatesCheckBox.Checked = item.SubItemDisplayUpdates;
            SubItemsAttributesCheckBox.Checked = item.SubItemDisplayAttributes;
            SubItemsResponseFieldsCheckBox.Checked = item.SubItemDisplayResponseFields;
            SubItemsNumericUpDown.Enabled = SubItemsLatestUpdatesCheckBox.Checked;
            if (item.SubItemNumUpdates == -1)
            {
                SubItemsNumericUpDown.Value = _data.TopDisplayedActivities > -1 ? _data.TopDisplayedActivities : 0;
                SubItemsLatestUpdatesCheckBox.Checked = false;
            }
            else
            {
                SubItemsNumericUpDown.Value = item.SubItemNumUpdates;
            }
        }

        private void SaveDialog(PrintOptions item)
        {
            item.ItemDisplayUpdates = ItemLatestUpdatesCheckBox.Checked;
            item.ItemDisplayAttachments = ItemAttacmentsCheckBox.Checked;
            item.ItemDisplayAttributes = ItemAttributesCheckBox.Checked;
            // The spinner value is written even when its box is unchecked, so a stored -1 comes
            // back as the shown number, such as 5 or 0.
            item.ItemNumUpdates = (int)ItemNumericUpDown.Value;

            item.SubItemDisplaySubItems = SubItemsDisplayCheckBox.Checked;
            item.SubItemDisplayUpdates = SubItemsLatestUpdatesCheckBox.Checked;
            item.SubItemDisplayAttributes = SubItemsAttributesCheckBox.Checked;
            item.SubItemDisplayResponseFields = SubItemsResponseFieldsCheckBox.Checked;
            item.SubItemNumUpdates = (int)SubItemsNumericUpDown.Value;
        }

        /// <summary>
        /// The sub-item spinner is enabled only when both the display box and the latest-updates
        /// box are checked.
        /// </summary>
        private void OnSubItemsDisplayCheckedChanged()
        {
            if (SubItemsDisplayCheckBox.Checked)
            {
                SubItemsLatestUpdatesCheckBox.Enabled = true;
                SubItemsAttributesCheckBox.Enabled = true;
                SubItemsResponseFieldsCheckBox.Enabled = true;
                SubItemsNumericUpDown.Enabled = SubItemsLatestUpdatesCheckBox.Checked;
                labelSubItemsLatestUpdates.Enabled = true;
                return;
            }
            SubItemsLatestUpdatesCheckBox.Enabled = false;
            SubItemsAttributesCheckBox.Enabled = false;
            SubItemsResponseFieldsCheckBox.Enabled = false;
            SubItemsNumericUpDown.Enabled = false;
            labelSubItemsLatestUpdates.Enabled = false;
        }

        /// <summary>
        /// Needs Load to have run first; otherwise the options object for the current mode is still
        /// null.
        /// </summary>
        private void SaveChanges()
        {
            if (_isDoc)
            {
                SaveDialog(_printOptionsDoc);
                PrintOptionsManager.Save((PrintOptions)_printOptionsDoc);
            }
            else
            {
                SaveDialog(_printOptionsItem);
                // Set here rather than in SaveDialog because the item response-fields box is
                // hidden in doc mode.
                _printOptionsItem.ItemDisplayResponseFields = ItemResponseFieldsCheckBox.Checked;
                PrintOptionsManager.Save((PrintOptions)_printOptionsItem);
            }
        }

        private void PrintOptionsDialog_Load(object sender, EventArgs e)
        {
            try
            {
                if (_isDoc)
                {
                    ItemResponseFieldsCheckBox.Visible = false;
                    _printOptionsDoc = PrintOptionsManager.Load<DocPrintOptions>();
                    FillDialog(_printOptionsDoc);
                }
                else
                {
                    _printOptionsItem = PrintOptionsManager.Load<ItemPrintOptions>();
                    FillDialog(_printOptionsItem);
                    // FillDialog takes the base PrintOptions and leaves this box alone, so item
                    // mode sets it here.
                    ItemResponseFieldsCheckBox.Checked = _printOptionsItem.ItemDisplayResponseFields;
                }

                // Run after FillDialog because setting Checked to its current value raises no
                // CheckedChanged, so the sub-item enabled state would otherwise stay stale.
                OnSubItemsDisplayCheckedChanged();
                btnOk.Focus();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void SubItemsDisplayCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnSubItemsDisplayCheckedChanged();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void ItemLatestUpdatesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ItemNumericUpDown.Enabled = ItemLatestUpdatesCheckBox.Checked;
        }

        private void SubItemsLatestUpdatesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SubItemsNumericUpDown.Enabled = SubItemsLatestUpdatesCheckBox.Checked;
        }

        /// <summary>
        /// Shared by OK and Print. Their DialogResult values (OK and Yes) tell the caller which one
        /// closed the dialog, after the options are saved.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                SaveChanges();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// KeyPreview is on, so the form sees these keys before the focused control. Escape closes
        /// without saving. Return saves the same way OK does, but closes without setting a
        /// DialogResult.
        /// </summary>
        private void PrintOptionsDialog_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    Close();
                }
                if (e.KeyCode == Keys.Return)
                {
                    SaveChanges();
                    Close();
                }
            }   
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }
    }
}
