namespace SelraNia.Shared.StateMachines
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Action with a name and a dictionary of named string conditions
	/// </summary>
	public class SimpleAction : IAction
	{
		/// <summary>
		/// Action name
		/// </summary>
		private readonly string _name;

		/// <summary>
		/// The action conditions
		/// </summary>
		private readonly Dictionary<string, string> _conditions = new Dictionary<string, string>();

		/// <summary>
		/// Constructs an action without conditions
		/// </summary>
		/// <param name="name">Action name</param>
		public SimpleAction(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}
			_name = name;
		}

		#region IAction Members
		/// <summary>
		/// Action name
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// The action conditions
		/// </summary>
		public IDictionary<string, string> Conditions
		{
			get { return _conditions; }
		}
		#endregion
	}
}
