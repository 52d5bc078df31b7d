using System;

using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UICommands;

namespace SelraNia.Office.OutlookAddIn.UI {
	/// <summary>
	/// Carries the explorer and command type for a command event. The type selection fields are
	/// filled only by the five-argument constructor; otherwise they stay 0, null and false until
	/// set.
	/// </summary>
	class CommandEventArgs : EventArgs {
		/// <summary>
		/// Gets the outlook explorer concerned with the event.
		/// </summary>
		public OutlookExplorer Explorer { get; protected set; }

		/// <summary>
		/// Gets the type of the command that fired the event.
		/// </summary>
		public CmdType CmdType { get; protected set; }

		/// <summary>
		/// Gets or sets a value indicating whether the event should be canceled.
		/// </summary>
		public bool Cancel { get; set; }

		/// <summary>
		/// Gets or sets the id of a selected type from a type selection dialog.
		/// </summary>
		public long TypeID{ get; set; }

		/// <summary>
		/// Gets or sets the name of a selected type from a type selection dialog.
		/// </summary>
		public string TypeName { get; set; }

		/// <summary>
		/// Gets or sets a type to know if set as default 
		/// </summary>
		public bool SaveType { get; set; }

		public CommandEventArgs(OutlookExplorer explorer, CmdType cmdType) {
			Explorer = explorer;
			CmdType = cmdType;
		}

		public CommandEventArgs(OutlookExplorer explorer, CmdType cmdType, long typeId, string typeName, bool saveType)
		{
			Explorer = explorer;
			CmdType = cmdType;
			TypeID = typeId;
			TypeName = typeName;
			SaveType = saveType;
		}
	}
}
