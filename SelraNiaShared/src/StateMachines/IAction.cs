namespace SelraNia.Shared.StateMachines
{
	using System.Collections.Generic;

	/// <summary>
	/// An action that leads a state machine from one state to another
	/// </summary>
	public interface IAction
	{
		/// <summary>
		/// Action name
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The conditions under which the action is taken (e.g. UserRight)
		/// </summary>
		IDictionary<string, string> Conditions { get; }
	}
}
