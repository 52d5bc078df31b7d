/*
 * A ToolStrip of first, previous, next and last buttons around two labels showing the visible
 * range and the total. The owner subscribes to the four Navigate events, which attach directly to
 * the buttons' Click events. After each load, the owner calls SetNavigationInformation, which
 * updates both labels and enables only the buttons that can still move. CanNavigate enables or
 * disables all four buttons at once. When RightToLeft changes, the items are rebuilt with the two
 * labels swapped.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelraNia.Client.Resources.Graphics;
using ToolbarIcons16x16 = SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// A common control that displays the navigation on the recordset
    /// and the number of record returned according to the UI
    /// Extended to have totals as well
    /// </summary>
    public class ABNavigationToolbar : ToolStrip
    {
        private System.ComponentModel.IContainer components;

        private ToolStripButton btnFirst = new ToolStripButton();
        private ToolStripButton btnLast = new ToolStripButton();
        private ToolStripButton btnNext = new ToolStripButton();
        private ToolStripButton btnPrevious = new ToolStripButton();
        private ToolStripLabel lblPages = new ToolStripLabel();
        private ToolStripLabel lblTotal = new ToolStripLabel();
        private bool canNavigate=true;
        
        public ABNavigationToolbar()
        {
            InitializeComponent();
            CreateNavigationButtons();
        }

        public bool CanNavigate
        {
            get
            {
                return canNavigate;
            }
            set
            {
                canNavigate = value;
                btnFirst.Enabled
                    = btnLast.Enabled
                    = btnNext.Enabled
                    = btnPrevious.Enabled= value;
            }
        }

        /// <summary>
        /// The labels are kept left-to-right. In RTL mode the total label is added before the range
        /// label; since the layout runs right to left, the text still reads "(1 - 20) / 57" from
        /// left to right.
        /// </summary>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            lblPages.RightToLeft
                = lblTotal.RightToLeft = RightToLeft.No;
            
            if (this.RightToLeft == RightToLeft.Yes)
            {
                // Items are cleared and re-added because only their order differs between the two
                // layouts.
                Items.Clear();
                Items.Add(btnFirst);
                Items.Add(btnPrevious);
                Items.Add(lblTotal);
                Items.Add(lblPages);
                Items.Add(btnNext);
                Items.Add(btnLast);
            }
            else
            {
                Items.Clear();
                Items.Add(btnFirst);
                Items.Add(btnPrevious);
                Items.Add(lblPages);
                Items.Add(lblTotal);
                Items.Add(btnNext);
                Items.Add(btnLast);
            }
        }

        /// <summary>
        /// AutoSize is off and the label widths are fixed at 60 and 40, so the buttons don't move
        /// as the numbers change. Button images mirror automatically in RTL mode.
        /// </summary>
        private void CreateNavigationButtons()
        {
            btnFirst.Image = ToolbarIcons16x16.NavigateFirst;
            btnPrevious.Image = ToolbarIcons16x16.NavigatePrevious;
            btnNext.Image = ToolbarIcons16x16.NavigateNext;
            btnLast.Image = ToolbarIcons16x16.NavigateLast;

            btnFirst.DisplayStyle =
            btnPrevious.DisplayStyle =
            btnNext.DisplayStyle =
            btnLast.DisplayStyle = ToolStripItemDisplayStyle.Image;

            btnFirst.RightToLeftAutoMirrorImage =
            btnPrevious.RightToLeftAutoMirrorImage =
            btnNext.RightToLeftAutoMirrorImage =
            btnLast.RightToLeftAutoMirrorImage = true;

            //Refine titlebar to make these labels look nicer...
            lblPages.AutoSize = false;
            lblPages.TextAlign = ContentAlignment.MiddleRight;
            lblPages.Width = 60;

            lblTotal.AutoSize = false;
            lblTotal.TextAlign = ContentAlignment.MiddleLeft;
            lblTotal.Width = 40;
            
            Items.Add(btnFirst);
            Items.Add(btnPrevious);
            Items.Add(lblPages);
            Items.Add(lblTotal);
            Items.Add(btnNext);
            Items.Add(btnLast);
        }

        public void ResetCounters()
        {
            lblPages.Text = lblTotal.Text = string.Empty;
        }

        /// <summary>
        /// Takes 1-based inclusive bounds. Start 21, end 40 and total 57 enable all four buttons
        /// and show "(21 - 40)" and "/ 57". Start 1 disables First and Previous, and an end equal
        /// to the total disables Next and Last.
        /// </summary>
        public void SetNavigationInformation(int showingStart, int showingEnd, int total)
        {
            btnFirst.Enabled = btnPrevious.Enabled = (showingStart > 1);
            btnLast.Enabled = btnNext.Enabled = (showingEnd < total);

            lblPages.Text = "(" + showingStart.ToString() + " - " + showingEnd.ToString() + ")";
            lblTotal.Text = "/ " + total.ToString();
        }

        /// <summary>
        /// Handlers are attached straight to the button's Click event, so the sender they receive
        /// is the ToolStripButton, not the toolbar.
        /// </summary>
        public event EventHandler NavigateFirst
        {
            add
            {
                btnFirst.Click += value;
            }
            remove
            {
                btnFirst.Click -= value;
            }
        }

        public event EventHandler NavigatePrevious
        {
            add
            {
                btnPrevious.Click += value;
            }
            remove
            {
                btnPrevious.Click -= value;
            }
        }

        public event EventHandler NavigateNext
        {
            add
            {
                btnNext.Click += value;
            }
            remove
            {
                btnNext.Click -= value;
            }
        }

        public event EventHandler NavigateLast
        {
            add
            {
                btnLast.Click += value;
            }
            remove
            {
                btnLast.Click -= value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
