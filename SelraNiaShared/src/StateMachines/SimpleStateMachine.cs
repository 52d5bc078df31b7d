namespace SelraNia.Shared.StateMachines
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using SelraNia.Shared.StateMachines.Engine;

	/// <summary>
	/// State machine read from an XML definition (the Definition column of a template's state machine):
	/// <code>
	/// &lt;StateMachine&gt;
	///   &lt;Transition Action="Send"&gt;
	///     &lt;From ItemStatus="Draft" UserStatus="Draft" /&gt;
	///     &lt;If UserRight="ADMINISTRATOR|RECIPIENT" /&gt;
	///     &lt;To ItemStatus="InProgress" UserStatus="InProgress" /&gt;
	///   &lt;/Transition&gt;
	/// &lt;/StateMachine&gt;
	/// </code>
	/// The first transition whose action, From properties and If conditions all match is taken
	/// (a value may list alternatives separated by '|'; a property that is not given matches anything).
	/// The next state keeps the current properties and takes the To values over them.
	/// When no transition matches, every property of the next state is <see cref="NoValue"/>.
	/// </summary>
	public class SimpleStateMachine : IStateMachine
	{
		/// <summary>
		/// Value of every property of the state returned for an action that leads nowhere
		/// </summary>
		public const string NoValue = "None";

		/// <summary>
		/// Factory to create new states
		/// </summary>
		private readonly IStateFactory _factory;

		/// <summary>
		/// The transitions, in definition order
		/// </summary>
		private readonly List<Transition> _transitions = new List<Transition>();

		/// <summary>
		/// Constructs the machine from its XML definition
		/// </summary>
		/// <param name="definition">XML definition</param>
		/// <param name="factory">Factory to create new states</param>
		public SimpleStateMachine(string definition, IStateFactory factory)
		{
			if (definition == null)
			{
				throw new ArgumentNullException("definition");
			}
			if (factory == null)
			{
				throw new ArgumentNullException("factory");
			}
			_factory = factory;

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(definition);
			foreach (XmlElement element in doc.DocumentElement.SelectNodes("Transition"))
			{
				_transitions.Add(Transition.FromXml(element));
			}
		}

		#region IStateMachine Members
		/// <summary>
		/// Gets the state reached by applying <paramref name="action"/> to <paramref name="state"/>
		/// </summary>
		/// <param name="state">Current state</param>
		/// <param name="action">Action</param>
		/// <returns>Next state</returns>
		public IState GetNextState(IState state, IAction action)
		{
			IState next = _factory.CreateState(this);
			foreach (Transition transition in _transitions)
			{
				if (transition.Matches(state, action))
				{
					transition.Apply(state, next);
					return next;
				}
			}

			foreach (string name in state.Properties.Keys)
			{
				next.Properties[name] = NoValue;
			}
			return next;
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
