namespace SelraNia.Client.UI.CommonControls
{
	/// <summary>
	/// Summary description for ABComboBox.
	/// </summary>
	public class ABComboBox : Janus.Windows.EditControls.UIComboBox
	{
		public ABComboBox()
		{
			// Applies the Office2007 look to every instance.
			VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
		}

	}
}
