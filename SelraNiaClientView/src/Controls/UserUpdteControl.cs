/*
 * Wraps the ribbon TinyMCE editor so that it always offers itself as its only spell-checkable
 * item.
 */
using SelraNia.Client.Common.Spelling;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.View.CommonControls.TinyMCEEditor;

namespace SelraNia.Client.View.Controls
{
    public class UserUpdteControl : RibbonTinyMCEEditor,
                                 ISpellCheckable,
                                 System.IComparable
    {
        private System.ComponentModel.IContainer components = null;

        public UserUpdteControl()
        {
            InitializeComponent();
        }

        #region ISpellCheckable Members

        public System.Collections.Generic.List<ISpellCheck> SpellCheckables
        {
            get
            {
                // A new list is returned on each read, holding only this control.
                return new System.Collections.Generic.List<ISpellCheck>() {this };
            }
        }

        public bool AllowSpellCheck
        {
            get
            {
                // Spell check is always on for this control and can't be turned off.
                return true;
            }
        
        }
        #endregion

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
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
