namespace SelraNia.Shared.StateMachines
{
	/// <summary>
	/// State machine: tells which state an action leads to
	/// </summary>
	public interface IStateMachine
	{
		/// <summary>
		/// Gets the state reached by applying <paramref name="action"/> to <paramref name="state"/>
		/// </summary>
		/// <param name="state">Current state</param>
		/// <param name="action">Action</param>
		/// <returns>Next state</returns>
		IState GetNextState(IState state, IAction action);

		/// <summary>
		/// Factory that creates the states of this machine
		/// </summary>
		IStateFactory StateFactory { get; }
	}
}
