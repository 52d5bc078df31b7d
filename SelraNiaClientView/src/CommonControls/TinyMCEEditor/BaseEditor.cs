using System.Windows.Forms;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.Presenters;
using SelraNia.Common;
using System.ComponentModel;
using SelraNia.Client.Common;
using SelraNia.Client.UI.CommonControls.TinyMCEEditor;

namespace SelraNia.Client.View.CommonControls.TinyMCEEditor
{
    /// <summary>
    /// Base class for editor controls.
    /// </summary>
    public class BaseEditor : System.Windows.Forms.UserControl, ISpellCheck, IEditor
    {
        
        #region Control Members


        /// <summary>
        /// Gets the Control Text
        /// </summary>
        /// <value>The control text</value>
        [Browsable(false)]
        public virtual string ControlText
        {
            get
            {
                // Returns empty rather than null so callers can use the text directly; assignments
                // are discarded.
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets the tools used with the control
        /// </summary>
        /// <value>The control tools</value>
        [Browsable(false)]
        public virtual ToolStrip Tools
        {
            get
            {
                // Null means this editor has no toolbar, so hosts must check before adding it to
                // their layout.
                return null;
            }
        }

        #endregion
        
        
        #region IEditor Members

        /// <summary>
        /// Gets the Rich text of the control
        /// </summary>
        /// <value>The control rich text</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string ControlRichText
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }


        /// <summary>
        /// Gets a value that indicates if the text has changed
        /// </summary>
        /// <value>A value indicating if the editor is dirty</value>
        [Browsable(false)]
        public virtual bool IsDirty
        {
            get
            {
                return false;
            }
            // The setter ignores the value, so clearing the dirty flag after a save has no effect
            // until a subclass overrides both accessors.
            set
            {
            }
        }

        /// <summary>
        /// Checks the spelling
        /// </summary>
        /// <returns>The spelling result</returns>
        public virtual SpellingResult CheckSpelling()
        {
            // A new, empty result is returned on every call rather than null, so callers can read
            // it without a null check; overriding editors that report no problems should keep
            // doing the same.
            return new SpellingResult();
        }


        #endregion
    }
}
