namespace SelraNia.Shared.StateMachines
{
	using System.Collections.Generic;

	/// <summary>
	/// A state of a state machine, described by named properties (e.g. ItemStatus, UserStatus)
	/// </summary>
	public interface IState
	{
		/// <summary>
		/// Machine to which this state belongs
		/// </summary>
		IStateMachine Machine { get; }

		/// <summary>
		/// The properties that describe the state
		/// </summary>
		IDictionary<string, string> Properties { get; }

		/// <summary>
		/// Gets the state reached by applying <paramref name="action"/> to this state
		/// </summary>
		/// <param name="action">Action</param>
		/// <returns>Next state</returns>
		IState GetNextState(IAction action);
	}
}
