using System;
using System.Windows.Forms;

namespace SelraNia.Client.Common.Utils
{
    /// <summary>
    /// A key with the Ctrl, Alt and Shift state it is pressed with. Two strokes are equal when the
    /// key and all three modifiers match.
    /// </summary>
    public class KeyStroke
    {
        public KeyStroke(Keys keyCode, bool ctrl, bool alt, bool shift)
        {
            KeyCode = keyCode;
            Ctrl = ctrl;
            Alt = alt;
            Shift = shift;
        }

        public Keys KeyCode { get; private set; }
        public bool Ctrl { get; private set; }
        public bool Alt { get; private set; }
        public bool Shift { get; private set; }

        public override bool Equals(object obj)
        {
            KeyStroke other = obj as KeyStroke;
            return other != null && other.KeyCode == KeyCode && other.Ctrl == Ctrl && other.Alt == Alt && other.Shift == Shift;
        }

        public override int GetHashCode()
        {
            return ((int)KeyCode << 3) | (Ctrl ? 4 : 0) | (Alt ? 2 : 0) | (Shift ? 1 : 0);
        }
    }
}
