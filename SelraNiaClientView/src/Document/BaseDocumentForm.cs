using System.Collections;
using System.Windows.Forms;
using SelraNia.Client.Common.View;

namespace SelraNia.Client.View.Document
{
    /// <summary>
    /// Base of the Word add-in's document dialogs: commits, resolves and checks for changes in
    /// every editing control on the dialog, however deep it sits.
    /// </summary>
    public class BaseDocumentForm : Form
    {
        /// <summary>
        /// Ends the editing of every control that takes part in it.
        /// </summary>
        protected void EndEdit(EndEditMode mode, bool cancelable)
        {
            foreach (IEndEditable editable in FindControls<IEndEditable>(Controls))
            {
                editable.EndEdit(mode, cancelable);
            }
        }

        /// <summary>
        /// Resolves the users typed into the given controls; a cancelled resolve throws
        /// UserCanceledException.
        /// </summary>
        protected void Resolve(ICollection controls)
        {
            foreach (IEndEditable editable in FindControls<IEndEditable>(controls))
            {
                editable.Resolve();
            }
        }

        /// <summary>
        /// True when any control that tracks its own changes has some.
        /// </summary>
        protected bool CheckChanges()
        {
            foreach (IChangeable changeable in FindControls<IChangeable>(Controls))
            {
                if (changeable.IsDirty)
                {
                    return true;
                }
            }
            return false;
        }

        private static System.Collections.Generic.List<T> FindControls<T>(ICollection controls) where T : class
        {
            var found = new System.Collections.Generic.List<T>();
            foreach (Control control in controls)
            {
                T match = control as T;
                if (match != null)
                {
                    found.Add(match);
                }
                found.AddRange(FindControls<T>(control.Controls));
            }
            return found;
        }
    }
}
