using System.Security.Principal;

namespace SelraNia.Common.Helpers
{
   /// <summary>
   /// Provides some helper methods related to NT account.
   /// </summary>
   /// <remarks>"SelraNia.Common.dll" must be (strongly-named) signed to work with these methods</remarks>
   public static class NtAccountHelper
   {
      /// <summary>
      /// Retrieves whether current user has administrator privilege.
      /// </summary>
      /// <returns></returns>
      public static bool IsAdministrator()
      {
         // With UAC, an unelevated process run by an administrator account is usually not in this
         // role, so this reflects the current token's elevation.
         WindowsPrincipal wp = new WindowsPrincipal(WindowsIdentity.GetCurrent());
         bool isAdministrator = wp.IsInRole(WindowsBuiltInRole.Administrator);
         return isAdministrator;
      }

      /// <summary>
      /// Retrieves the name of built-in Everyone Windows group that is specific to local machine language.
      /// E.g. in English \"Everyone\"
      /// </summary>
      /// <returns>Group name.</returns>
      public static string GetEveryoneGroupName()
      {
         // Translating the well-known World SID gives the name in the machine's language, so the
         // group name need not be hard-coded.
         SecurityIdentifier everyoneSID = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
         NTAccount ntAccount = (NTAccount)everyoneSID.Translate(typeof(NTAccount));
         string everyoneGroupName = ntAccount.Value;
         return everyoneGroupName;
      }
   }
}
