using System;
using System.Windows.Forms;

using SelraNia.Client.Common.View;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using Janus.Windows.UI.Dock;



namespace SelraNia.Client.View.CommonControls
{
	/// <summary>
	/// Delegator control
	/// </summary>
	public partial class DelegateControl : IconWithLableControl, ICDocBindable
	{
		#region Fields
		private CDocDataSet data;
		private long userID;
		private readonly string workingAsDelegateString = Properties.Resources.WorkingAsDelegate;
		private readonly string intiatedBySting = Properties.Resources.InitiatedBy;
		private readonly string hasntBeenSentString = Properties.Resources.HasntBeenSent;
		private readonly string sentByString = Properties.Resources.SentBy;
		/// <summary>
		/// Delegate is the default. Type is only read when DataBind runs, so set it first; changing
		/// it later does not redraw the text.
		/// </summary>
		private BarType barType = BarType.Delegate;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the type of bar shown.
		/// </summary>
		/// <returns>BarType</returns>
		public BarType Type
		{
			get
			{
				return this.barType;
			}
			set
			{
				this.barType = value;
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Intializes a new DelegatorControl
		/// </summary>
		public DelegateControl()
		{
			this.InitializeComponent();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Binds the control to the document data and updates its text.
		/// </summary>
		/// <param name="userID">The user id.</param>
		/// <param name="data">The document data.</param>
		/// <param name="template">The template data.</param>
		public void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
		{
			// The data and user id are kept for the texts built right after.
			this.data = data;
			this.userID = userID;

			this.SetText();
		}

		/// <summary>
		/// Undoes the data binding.
		/// </summary>
		public void UndoDataBind()
		{
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// sets label text
		/// </summary>
		private void SetText()
		{
			string labelText = string.Empty;

			// Any other bar type throws ArgumentException.
			switch (barType)
			{
				case BarType.Information:
					labelText = this.SetInformationText();
					break;
				case BarType.Delegate:
					labelText = this.SetDelegateText();
					break;
				default:
					throw new ArgumentException();
			}

			// Visibility follows the name alone: with no name, the parent panel is closed even
			// though IconText already holds the caption.
			if (string.IsNullOrEmpty(labelText))
			{
				this.HideControl();
			}
			else
			{
				this.ViewControl();
			}
		}

		/// <summary>
		/// Gets name of inforamtion text
		/// </summary>
		/// <returns>A string of information text</returns>
		private string SetInformationText()
		{
			string name = this.GetCreatedByName();
			// A draft, or a document whose id is zero or less, counts as not yet sent.
			if (!this.data.IsDraft && data.PrimaryDoc.DocID > 0)
			{
				this.IconText = string.Format("{0} {1}", this.sentByString, name);
			}
			else
			{
				this.IconText = string.Format("{0} {1} {2}", this.intiatedBySting, name, this.hasntBeenSentString);
			}

			// The name is returned instead of the caption because SetText decides visibility from
			// it.
			return name;
		}

		/// <summary>
		/// Gets name of delegate text
		/// </summary>
		/// <returns>A string of delegate text</returns>
		private string SetDelegateText()
		{
			string name = this.GetDelegateName();
			this.IconText = string.Format("{0} {1}", this.workingAsDelegateString, name);

			return name;
		}

		/// <summary>
		/// Gets delegate name
		/// </summary>
		/// <returns>A string of name</returns>
		private string GetDelegateName()
		{
			string delegateName = String.Empty;
			// Users who are not delegates get an empty name, which hides the bar.
			if (ClientProxy.Instance.DelegateAgentAPI.IsDelegate(userID))
			{
				delegateName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);
			}
			return delegateName;
		}

		/// <summary>
		/// Gets name of who create this document
		/// </summary>
		/// <returns>A string of name of creator</returns>
		private string GetCreatedByName()
		{
			return data.CreatorName;
		}

		/// <summary>
		/// Hides the delegate control
		/// </summary>
		private void HideControl()
		{
			UIPanel parentUIPanel = this.GetParentUIPanel();

			// Without a parent UIPanel, the control is neither hidden nor shown.
			if (parentUIPanel != null)
			{
				parentUIPanel.Closed = true;
			}
		}

		/// <summary>
		/// Shows the delegate control
		/// </summary>
		private void ViewControl()
		{
			UIPanel parentUIPanel = this.GetParentUIPanel();

			if (parentUIPanel != null)
			{
				parentUIPanel.Closed = false;
			}
		}
		#endregion
	}
}
