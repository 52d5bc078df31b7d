namespace SelraNia.Shared.StateMachines
{
	/// <summary>
	/// Creates the states of a state machine
	/// </summary>
	public interface IStateFactory
	{
		/// <summary>
		/// Creates a new state, without properties, belonging to <paramref name="machine"/>
		/// </summary>
		/// <param name="machine">State machine</param>
		/// <returns>New state</returns>
		IState CreateState(IStateMachine machine);
	}
}
