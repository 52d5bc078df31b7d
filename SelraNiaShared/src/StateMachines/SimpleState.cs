namespace SelraNia.Shared.StateMachines
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// State kept as a dictionary of named string properties
	/// </summary>
	public class SimpleState : IState
	{
		/// <summary>
		/// Machine to which this state belongs
		/// </summary>
		private readonly IStateMachine _machine;

		/// <summary>
		/// The state properties
		/// </summary>
		private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

		/// <summary>
		/// Constructs a state without properties
		/// </summary>
		/// <param name="machine">Machine to which this state belongs</param>
		public SimpleState(IStateMachine machine)
		{
			if (machine == null)
			{
				throw new ArgumentNullException("machine");
			}
			_machine = machine;
		}

		#region IState Members
		/// <summary>
		/// Machine to which this state belongs
		/// </summary>
		public IStateMachine Machine
		{
			get { return _machine; }
		}

		/// <summary>
		/// The state properties
		/// </summary>
		public IDictionary<string, string> Properties
		{
			get { return _properties; }
		}

		/// <summary>
		/// Gets the state reached by applying <paramref name="action"/> to this state
		/// </summary>
		/// <param name="action">Action</param>
		/// <returns>Next state, created by the machine's state factory</returns>
		public IState GetNextState(IAction action)
		{
			return _machine.GetNextState(this, action);
		}
		#endregion
	}
}
