using System;

using SelraNia.Common.Cache;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;

using SelraNia.Shared.Resources.Messages;

using CUtils = SelraNia.Common.Utilities;
using Types = SelraNia.Common.Types;
using SelraNia.Common.Config;

namespace SelraNia.Common.Validation.Document 
{
	/// <summary>
	/// Performs validation of inputted data.
	/// </summary>
	public partial class Validator 
	{
        /// <summary>
        /// Ensure the end date is equal to or after the start date passed
        /// </summary>
        /// <param name="start">Date that start from</param>
        /// <param name="end">Date that end from</param>
        /// <returns>return true if the start date is before or Equal the End date or End date is null</returns>
        public static bool IsStartDateBeforeEndDate(DateTime start, DateTime end)
        {
            // DateTime is a value type, so the Equals(null) checks are always false as written; in
            // effect only start <= end counts, or an end that Entity.IsNullDate treats as unset.
            if (!start.Equals(null) && !end.Equals(null) && start <= end)
                return true;
            else if (Entity.IsNullDate(end))
                return true;
            return false;
        }
    	
	}
}
