using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.UI.CommonControls.TinyMCEEditor;

namespace SelraNia.Client.UI.HtmlEditor
{
    /// <summary>
    /// Base class for the description editors (HtmlrichEditor, TinyMCEEditor) that a document's
    /// details panel hosts.
    /// </summary>
    public class BaseEditor : UserControl, ISpellCheck, IEditor
    {
        #region Control Members

        /// <summary>
        /// The editor's text without markup.
        /// </summary>
        [Browsable(false)]
        public virtual string ControlText
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// The editor's toolbar, or null when it has none.
        /// </summary>
        [Browsable(false)]
        public virtual ToolStrip Tools
        {
            get { return null; }
        }

        #endregion

        #region IEditor Members

        /// <summary>
        /// The editor's formatted text (HTML).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string ControlRichText
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// True when the text was changed since it was loaded.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsDirty
        {
            get { return false; }
            set { }
        }

        #endregion

        #region ISpellCheck Members

        /// <summary>
        /// Checks the spelling, showing the spelling dialog.
        /// </summary>
        public SpellingResult CheckSpelling()
        {
            return CheckSpelling(false);
        }

        /// <summary>
        /// Checks the spelling; silent leaves out the "check complete" message.
        /// </summary>
        public virtual SpellingResult CheckSpelling(bool silent)
        {
            return SpellingResult.CheckNotPerformed;
        }

        #endregion
    }
}
