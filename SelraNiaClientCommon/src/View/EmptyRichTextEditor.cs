/*
 * A do-nothing IRichTextEditor: text and colour getters return empty values, every setter discards
 * its value, and Enter and Leave subscriptions are dropped, so their handlers are never called.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.Common.View
{
    public class EmptyRichTextEditor : IRichTextEditor
    {
        #region IRichTextEditor Members


        string IRichTextEditor.RichText
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        string IRichTextEditor.Text
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        Color IRichTextEditor.ForeColor
        {
            get
            {
                return Color.Empty;
            }
            set
            {
            }
        }

        Font
        IRichTextEditor.Font
        {
            get
            {
                // Each read creates a new Label only to obtain the standard control font.
                Label l = new Label();
                return l.Font;
            }
            set
            {
            }
        }

        event System.EventHandler IRichTextEditor.Enter { add { } remove { } }


        event System.EventHandler IRichTextEditor.Leave { add { } remove { } }


        #endregion
    }
}
