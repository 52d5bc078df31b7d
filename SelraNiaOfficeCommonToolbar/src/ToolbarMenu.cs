/*
 * A ToolbarDropDownMenu that always reports itself visible and never adds a mirror entry to
 * ParentToolbar.SelraNiaMenu. It can also disable all of its direct items at once.
 */
using SelraNia.Office.Common.CommandBar;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.Toolbar
{
    class ToolbarMenu : ToolbarDropDownMenu
    {
        public override bool Visible
        {
            get { return true; }
            set { }
        }

        public ToolbarMenu(ICommandBar parent, Microsoft.Office.Core.CommandBar commandBar, string tag) 
            : base(parent, commandBar, tag)
        {

        }

        public ToolbarMenu(ICommandBar parentCommandBar, CommandBarPopup control, bool controlIsParent) 
            : base(parentCommandBar, control, controlIsParent)
        {
        }

        /// <summary>
        /// Left empty so that LoadProperties builds no mirrored drop-down for this menu.
        /// </summary>
        protected override void GeneratePopupForMenu(ComponentProperties cp)
        {

        }

        public void DisableAllItems()
        {
            foreach (ICommandBarComponent item in Items)
            {
                item.Enabled = false;
            }
        }
    }
}
