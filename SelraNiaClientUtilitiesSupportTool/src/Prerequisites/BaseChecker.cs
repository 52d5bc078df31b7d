/*
 * Reports whether an MSI component, given by its ID, is installed locally.
 */
namespace SelraNia.Client.Utilities.SupportTool.Prerequisites
{
	internal class BaseChecker
	{
		public static bool CheckComponent(string componentID)
		{
			return MsiWrapper.LocateComponent(componentID, MsiInstallState.Local);
		}
	}
}
