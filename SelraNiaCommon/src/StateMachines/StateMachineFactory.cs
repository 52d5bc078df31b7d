namespace SelraNia.Common.StateMachines
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using SelraNia.Common.Config;
	using SelraNia.Common.Entities;
	using SelraNia.Shared.StateMachines;

	/// <summary>
	/// States machine factory
	/// </summary>
	public class StateMachineFactory
	{
		/// <summary>
		/// Referencej to the singleton state factory
		/// </summary>
		private static readonly EntityStateFactory _factory = new EntityStateFactory();

		/// <summary>
		/// Reference ot the singleton empty machine
		/// </summary>
		private static readonly IStateMachine _emptyMachine = new EmptyStateMachine(_factory);

		/// <summary>
		/// The state machines cache
		/// </summary>
		private static readonly Dictionary<long, IStateMachine> _machines = new Dictionary<long, IStateMachine>();

		#region Public Methods
		/// <summary>
		/// Returns the state machine for the given <paramref name="typeID"/>
		/// </summary>
		/// <param name="typeID">Template type</param>
		/// <returns>MrsState machine</returns>
		public static IStateMachine LoadMachine(long typeID)
		{
			// Type 0 returns the shared empty machine straight away and is never put in the cache.
			if (typeID == 0)
			{ // We've got a non-storable item
				return _emptyMachine;
			}

			IStateMachine machine;
			// This first lookup takes the lock, since another thread may be adding to the
			// dictionary under the lock.
			lock (_machines)
			{
				_machines.TryGetValue(typeID, out machine);
			}
			if (machine == null)
			{
				lock (_machines)
				{
					// The lookup is repeated inside the lock because another thread may have built
					// and added the machine since the first check; without it, Add would throw on
					// the duplicate key.
					_machines.TryGetValue(typeID, out machine);
					if (machine == null)
					{
						// Negative type IDs skip the template lookup and get the empty machine, as
						// does a template whose StateMachineID is 0.
						long machineID = (typeID > 0) ? TemplateCache.GetTemplate(typeID).StateMachineID : 0;
						
						if (machineID == 0)
						{
							machine = _emptyMachine;
						}
						else
						{
							DataTable machines = GlobalSettings.Logic.TemplateLogic.GetStateMachine(machineID);
							if (machines == null || machines.Rows.Count == 0)
							{
								// A missing definition throws and nothing is cached, so the next
								// call for the same type tries the load again.
								throw new Exception(string.Format("State machine #{0} not found.", machineID));
							}

							String definition = (string)machines.Rows[0]["Definition"];
							machine = new SimpleStateMachine(definition, _factory);
						}
						
						// Once added, an entry stays for the life of the process; later changes to
						// the definition are not picked up.
						_machines.Add(typeID, machine);
					}
				}
			}

			return machine;
		}
		#endregion
	}
}
