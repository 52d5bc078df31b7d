/*
 * Exposes read-only system values such as license, server identity and default IDs, plus reading
 * and writing of system settings keys.
 */
using SelraNia.Common.Config;
using SelraNia.Common.Types;
using System.Collections.Generic;

namespace SelraNia.Common.API
{
	public interface IGeneralLogic
	{
		string License { get; }

		SettingsCollection Settings { get; }
        List<SystemSettingsKey> ReadSystemSettings();

        long ServerID { get; }
		string ServerName { get; }
		long SystemGroupID { get; }
		long DefaultAccountID { get; }
        bool WriteSystemSettings(List<SystemSettingsKey> settings);
    }
}
