/*
 * A separator is a marker with no Office control: its label is empty, it reports visible and
 * enabled, and writes to these properties and to BeginGroup are ignored. ToolbarDropDownMenu.Add
 * recognizes it by type and gives the next added item BeginGroup, which is what draws the dividing
 * line.
 */
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.Toolbar
{
    /// <summary>
    /// Toolbar Separator must first be added to a ToolbarGroup which is then added to a CommandBar
    /// </summary>
    public class ToolbarSeparator : BaseToolbarComponent, ISeparator
    {
        #region Properties
        public override bool BeginGroup { get{return false;} set{} }

        public override string Label
        {
            get
            {
                return string.Empty;
            }
            set { }
            
        }

        public override bool Visible
        {
            get
            {
                return true;
            }
            set { }
        }

        public override bool Enabled
        {
            get { return true; }
            set { }
        }
        #endregion

        #region Constructor 

        public ToolbarSeparator(ICommandBar parent)
            : base(parent)
        {
            
        }
        #endregion


        #region IComponent implementations
        public override void RereferenceComponent()
        {

        }
        #endregion
    }
}
