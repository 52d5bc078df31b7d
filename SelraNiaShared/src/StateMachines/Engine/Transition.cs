namespace SelraNia.Shared.StateMachines.Engine
{
	using System.Collections.Generic;
	using System.Xml;

	/// <summary>
	/// One transition of a state machine: from the states matching <see cref="From"/>, the action
	/// <see cref="ActionName"/> taken under <see cref="Conditions"/> leads to <see cref="To"/>
	/// </summary>
	public class Transition
	{
		/// <summary>
		/// Separates the alternatives of a property value
		/// </summary>
		private const char Alternatives = '|';

		private readonly Dictionary<string, string> _from = new Dictionary<string, string>();
		private readonly Dictionary<string, string> _conditions = new Dictionary<string, string>();
		private readonly Dictionary<string, string> _to = new Dictionary<string, string>();

		/// <summary>
		/// Name of the action
		/// </summary>
		public string ActionName { get; set; }

		/// <summary>
		/// State properties the current state must have
		/// </summary>
		public IDictionary<string, string> From
		{
			get { return _from; }
		}

		/// <summary>
		/// Conditions the action must have
		/// </summary>
		public IDictionary<string, string> Conditions
		{
			get { return _conditions; }
		}

		/// <summary>
		/// State properties set on the next state
		/// </summary>
		public IDictionary<string, string> To
		{
			get { return _to; }
		}

		/// <summary>
		/// Reads a Transition element (Action attribute; From, If and To children)
		/// </summary>
		/// <param name="element">Transition element</param>
		/// <returns>Transition</returns>
		public static Transition FromXml(XmlElement element)
		{
			Transition transition = new Transition();
			transition.ActionName = element.GetAttribute("Action");
			ReadAttributes(element["From"], transition._from);
			ReadAttributes(element["If"], transition._conditions);
			ReadAttributes(element["To"], transition._to);
			return transition;
		}

		/// <summary>
		/// Checks whether this transition applies to <paramref name="action"/> on <paramref name="state"/>
		/// </summary>
		/// <param name="state">Current state</param>
		/// <param name="action">Action</param>
		/// <returns>True when the action name, the From properties and the conditions all match</returns>
		public bool Matches(IState state, IAction action)
		{
			return ActionName == action.Name && AllMatch(_from, state.Properties) && AllMatch(_conditions, action.Conditions);
		}

		/// <summary>
		/// Gives <paramref name="next"/> the properties of <paramref name="current"/> with the To values over them
		/// </summary>
		/// <param name="current">Current state</param>
		/// <param name="next">Next state</param>
		public void Apply(IState current, IState next)
		{
			foreach (KeyValuePair<string, string> property in current.Properties)
			{
				next.Properties[property.Key] = property.Value;
			}
			foreach (KeyValuePair<string, string> property in _to)
			{
				next.Properties[property.Key] = property.Value;
			}
		}

		/// <summary>
		/// Checks every required value against the actual values
		/// </summary>
		private static bool AllMatch(Dictionary<string, string> required, IDictionary<string, string> actual)
		{
			foreach (KeyValuePair<string, string> pair in required)
			{
				string value;
				if (!actual.TryGetValue(pair.Key, out value) || System.Array.IndexOf(pair.Value.Split(Alternatives), value) < 0)
				{
					return false;
				}
			}
			return true;
		}

		private static void ReadAttributes(XmlElement element, Dictionary<string, string> values)
		{
			if (element == null)
			{
				return;
			}
			foreach (XmlAttribute attribute in element.Attributes)
			{
				values[attribute.Name] = attribute.Value;
			}
		}
	}
}
