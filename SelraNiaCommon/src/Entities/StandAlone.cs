/*
 * Entity subclass that only passes its data row to the base.
 */
using System.Data;

using SelraNia.Common.Logging;

namespace SelraNia.Common.Entities
{
	public class StandAlone : Entity
	{
		protected internal StandAlone(DataRow row) : base(row)
		{
		}
	}
}
