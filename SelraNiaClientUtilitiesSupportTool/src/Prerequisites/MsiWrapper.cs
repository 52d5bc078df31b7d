using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SelraNia.Client.Utilities.SupportTool.Prerequisites
{
	// MSI category/component codes taken from http://msdn.microsoft.com/en-us/library/Aa368591

	internal class MsiWrapper
	{
		private const string msiLibrary = "msi.dll";
		[DllImport(msiLibrary, CharSet = CharSet.Auto, SetLastError = true)]
		private static extern MsiInstallState MsiLocateComponent(string component, string path, ref uint pathSize);

		[DllImport("kernel32.dll")]
		private static extern void SetLastError(uint errorCode);

		public static bool LocateComponent(string component, MsiInstallState state)
		{
			try
			{
				// The path is not requested, so the buffer size is set to the largest value and no
				// path is written.
				UInt32 pathSize = UInt32.MaxValue;
				SetLastError(0);
				MsiInstallState actualState = MsiLocateComponent(component, null, ref pathSize);

				// The call reports through its return value, not the last error. Exceptions are
				// swallowed, so every failure gives false.
				return actualState == state;
			}
			catch (Exception)
			{
			}

			return false;
		}
	}
}
