/*
 * Walks the chain of active controls from a container downward, descending into each active
 * control that is itself a container. It either describes the whole chain as text or returns the
 * deepest active control.
 */
using System;
using System.Windows.Forms;

namespace SelraNia.Client.View.Helpers
{
    public static class FocusHelper
    {
        public static string GetActiveControlHierarchy(IContainerControl c, bool printControlType, bool printTabIndex)
        {
            string strControl;
            IContainerControl childAsContainer = null;
            Control active = c.ActiveControl;
            // The format is built as name, then optional type, then optional tab index.
            // String.Format ignores unused arguments, so all three values are always passed; with
            // both flags a control reads like "txtName TextBox (3)".
            string patternFormat = "{0}";
            if (printControlType)
            {
                patternFormat += " {1}";
            }
            if (printTabIndex)
            {
                patternFormat += " ({2})";
            }
            if (active != null)
            {
                strControl = String.Format(patternFormat, active.Name, active.GetType().Name, active.TabIndex);
                childAsContainer = active as IContainerControl;
            }
            else
            {
                strControl = "<NULL>";
            }

            if (childAsContainer != null)
            {
                // Levels are joined with " -> ", and recursion stops at a non-container or at
                // "<NULL>", e.g. "form -> panel -> <NULL>".
                return strControl + " -> " + GetActiveControlHierarchy(childAsContainer, printControlType, printTabIndex);
            }
            else
            {
                return strControl;
            }
        }


        public static Control GetInnerActiveControl(IContainerControl c)
        {
            IContainerControl childAsContainer = null;

            Control active = c.ActiveControl;
            if (active != null)
            {
                childAsContainer = active as IContainerControl;
            }
            else
            {
                return null;
            }

            if (childAsContainer != null)
            {
                return GetInnerActiveControl(childAsContainer);
            }
            else
            {
                return active;
            }
        }


    }
}
