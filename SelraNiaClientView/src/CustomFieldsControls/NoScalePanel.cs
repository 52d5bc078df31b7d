/*
 * A panel that keeps its child controls from being rescaled.
 */
using System.Windows.Forms;

namespace SelraNia.Client.View.CustomFieldsControls
{
	public class NoScalePanel:Panel
	{
		protected override bool ScaleChildren
		{
			get{return false;}
		}
	}
}
