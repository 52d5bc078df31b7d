namespace SelraNia.Common.StateMachines
{
	using SelraNia.Common.Logging;
	using SelraNia.Shared.StateMachines;

	/// <summary>
	/// Stail machine without states
	/// </summary>
	public class EmptyStateMachine : IStateMachine
	{
		/// <summary>
		/// Factory to create new states
		/// </summary>
		private readonly IStateFactory _factory;

		/// <summary>
		/// Constructs the empty machine with the specifie factory to create new state
		/// </summary>
		/// <param name="factory">Factory</param>
		public EmptyStateMachine(IStateFactory factory)
		{
			ExceptionHelper.ThrowIfArgumentNull(factory, "factory");
			_factory = factory;
		}

		#region IStateMachine Members
		/// <summary>
		/// Always returns the initial state because this machine have no states
		/// except the initial state
		/// </summary>
		/// <param name="state">Current state</param>
		/// <param name="action">Action</param>
		/// <returns>Next state</returns>
		public IState GetNextState(IState state, IAction action)
		{
			// Whatever the current state or action, a new initial state is returned, so every item
			// under this machine keeps NoStatus for both statuses.
			return this.StateFactory.CreateState(this);
		}

		/// <summary>
		/// State factory
		/// </summary>
		public IStateFactory StateFactory
		{
			get { return _factory; }
		}

		#endregion
	}
}
