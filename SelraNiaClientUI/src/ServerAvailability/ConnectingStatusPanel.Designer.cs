namespace SelraNia.Client.UI.ServerAvailability
{
	partial class ConnectingStatusPanel
	{
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectingStatusPanel));
			this.SuspendLayout();
			// 
			// ConnectingStatusPanel
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.ConnectionButtonAction = SelraNia.Client.UI.ServerAvailability.ConnectionAction.Cancel;
			this.Image = SelraNia.Client.UI.Properties.Resources.Network_Connecting;
			this.Name = "ConnectingStatusPanel";
			this.ResumeLayout(false);

		}

		#endregion
	}
}
