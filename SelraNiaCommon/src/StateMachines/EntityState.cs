namespace SelraNia.Common.StateMachines
{
	using System.Diagnostics;
	using SelraNia.Common.Logging;
	using SelraNia.Common.Types;
	using SelraNia.Shared.StateMachines;

	/// <summary>
	/// States machine state class for the SelraNia entities
	/// </summary>
	public class EntityState : SimpleState
	{
		/// <summary>
		/// Constructor of the EntityState
		/// </summary>
		/// <param name="machine">Machine ot which this state belongs</param>
		public EntityState(IStateMachine machine)
			: base(machine)
		{}

		/// <summary>
		/// Constructor of the EntityState
		/// </summary>
		/// <param name="machine">Machine ot which this state belongs</param>
		/// <param name="itemStatus">Item status</param>
		/// <param name="userStatus">User status</param>
		public EntityState(IStateMachine machine, StatusEnum itemStatus, StatusEnum userStatus) : base(machine)
		{
			// Both statuses are kept as strings in the inherited Properties dictionary, so they
			// persist with the state rather than in fields of this class.
			this.ItemStatus = itemStatus;
			this.UserStatus = userStatus;
		}

		/// <summary>
		/// Gets or sets the ItemStatus
		/// </summary>
		public StatusEnum ItemStatus
		{
			[DebuggerNonUserCode]
			get
			{
				// A missing entry reads back as NoStatus, so a freshly created state reports
				// NoStatus for both statuses.
				return this.ReadStatus("ItemStatus");
			}
			[DebuggerNonUserCode]
			set
			{
				this.WriteStatus("ItemStatus", value);
			}
		}

		/// <summary>
		/// Gets or sets the UserStatus
		/// </summary>
		public StatusEnum UserStatus
		{
			[DebuggerNonUserCode]
			get
			{
				return this.ReadStatus("UserStatus");
			}
			[DebuggerNonUserCode]
			set
			{
				this.WriteStatus("UserStatus", value);
			}
		}

		/// <summary>
		/// Gets the next state after applying action to current state
		/// </summary>
		/// <param name="actionName">Action name</param>
		/// <param name="userRight">User right</param>
		/// <returns>Next state</returns>
		public EntityState GetNextState(ActionName actionName, DocRightsEnum userRight) 
		{
			// The base result is cast to EntityState, which holds only while states come from a
			// factory that creates EntityState instances.
			return (EntityState) base.GetNextState(new EntityAction(actionName, userRight));
		}

		/// <summary>
		/// Reads the state property with the name <paramref name="name"/> and parse it as StatusEnum
		/// </summary>
		/// <param name="name">Property name</param>
		/// <returns>Status (NoStatus)</returns>
		private StatusEnum ReadStatus(string name)
		{
			string statusStr;
			StatusEnum status = StatusEnum.NoStatus;
			// TryGetValue leaves statusStr null when the key is absent; that is the only case that
			// yields the NoStatus default.
			this.Properties.TryGetValue(name, out statusStr);

			if (statusStr != null)
			{
				// Enum.Parse throws when the stored text names no StatusEnum member, so a
				// definition holding an unknown status fails here rather than falling back.
				status = (StatusEnum) System.Enum.Parse(typeof(StatusEnum), statusStr);
			}

			return status;
		}

		/// <summary>
		/// Writes the state property with the specified <paramref name="name"/> and <paramref name="status"/>
		/// </summary>
		/// <param name="name">Property name</param>
		/// <param name="status">Property status</param>
		private void WriteStatus(string name, StatusEnum status)
		{
			// ToString writes the member name, which is the form ReadStatus parses back; a value
			// with no named member would be written as its number.
			this.Properties[name] = status.ToString();
		}
	}
}
