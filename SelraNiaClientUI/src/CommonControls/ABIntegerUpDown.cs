/*
 * Janus grid integer up-down editor, set to the grid library's Office 2007 visual style at
 * construction.
 */
using Janus.Windows.CalendarCombo;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;

namespace SelraNia.Client.UI.CommonControls
{
	/// <summary>
	/// Summary description for ABNumericUpDown.
	/// </summary>
	public class ABIntegerUpDown : global::Janus.Windows.GridEX.EditControls.IntegerUpDown
	{
		public ABIntegerUpDown()
		{
            VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
		}
	}
}
