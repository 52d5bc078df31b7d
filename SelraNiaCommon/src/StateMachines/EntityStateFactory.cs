namespace SelraNia.Common.StateMachines
{
	using SelraNia.Shared.StateMachines;

	/// <summary>
	/// States machine state creator for the SelraNia entities
	/// </summary>
	public class EntityStateFactory : IStateFactory
	{
		#region IStateFactory Members

		/// <summary>
		/// Creates new stater with the specified stail machine
		/// </summary>
		/// <param name="machine">State machine</param>
		/// <returns>EntityState</returns>
		public IState CreateState(IStateMachine machine)
		{
			// Every state starts with no properties, so ItemStatus and UserStatus read as NoStatus
			// until set.
			return new EntityState(machine);
		}

		#endregion
	}
}
