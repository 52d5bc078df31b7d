/*
 * Holds a dialog window handle and its owner handle in one process-wide place, reached through the
 * Instance singleton created by the static constructor.
 */
using System;
using System.Diagnostics;

namespace SelraNia.Client.Common.Spelling {
    public class SpellCheckDialogReference {
        private static IntPtr handle;
        private static SpellCheckDialogReference instance;
        private static IntPtr owner;

        static SpellCheckDialogReference () {
            SpellCheckDialogReference.instance = new SpellCheckDialogReference();
        }

        public static SpellCheckDialogReference Instance {
            [DebuggerNonUserCode]
            get { return SpellCheckDialogReference.instance; }
        }

        /// <summary>
        /// Backed by a static field, so every instance shares this value; it stays IntPtr.Zero
        /// until set.
        /// </summary>
        public IntPtr Handle {
            get { return SpellCheckDialogReference.handle; }
            set { SpellCheckDialogReference.handle = value; }
        }

        public IntPtr Owner {
            get { return SpellCheckDialogReference.owner; }
            set { SpellCheckDialogReference.owner = value; }
        }
    }
}
