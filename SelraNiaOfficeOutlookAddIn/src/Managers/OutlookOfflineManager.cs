/*
 * Maps a connection status to the set of actions the add-in allows, choosing by account mode among
 * three private rule methods. Online gives All, while AccessDenied and Offline give None. The
 * class keeps no state and its constructor is empty, so callers use the static GetActionStatus.
 */
using SelraNia.Client.Common;
using SelraNia.Client.API;

namespace SelraNia.Office.OutlookAddIn.Managers
{
    internal sealed class OutlookOfflineManager
    {
        public OutlookOfflineManager()
        {
        }

        private static AllowedActionsEnum GetActionsStatusForOnlineRegularAccount()
        {
            return AllowedActionsEnum.All;
        }
        private static AllowedActionsEnum GetActionsStatusForOfflineRegularAccount()
        {
            return AllowedActionsEnum.None;
        }

        private static AllowedActionsEnum GetActionsStatusForOfflineDisabledAccount()
        {
            return AllowedActionsEnum.None;
        }

        public static AllowedActionsEnum GetActionStatus(ConnectionStatusAndError connStatus)        
        {
            // Starts as None, so any account mode with no case below also yields None.
            AllowedActionsEnum allowedActions = AllowedActionsEnum.None;

            // Example: a status whose AccountMode is Offline goes to the regular offline rule and
            // returns None, so no actions are allowed.
            switch (connStatus.AccountMode)
            {
                // FullSmartOffline uses the disabled-account rule and SelraNiaOffline uses the
                // regular offline rule. Both currently return None, so only online mode allows
                // All.
                case ClientConnectionMode.AccessDenied:
                    allowedActions = GetActionsStatusForOfflineDisabledAccount();
                    break;
                case ClientConnectionMode.Offline:
                    allowedActions = GetActionsStatusForOfflineRegularAccount();
                    break;
                case ClientConnectionMode.Online:
                    allowedActions = GetActionsStatusForOnlineRegularAccount();
                    break;
            }

            // Callers get exactly one enum value back, because each case assigns it once and then
            // breaks out of the switch.
            return allowedActions;
        }
    }

   
}
