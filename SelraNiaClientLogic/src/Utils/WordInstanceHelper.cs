using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using SelraNia.Client.Common.Unmanaged;
using Microsoft.Office.Core;

namespace SelraNia.Client.Logic.Utils
{
	/// <summary>
	/// Handles common needs around inspectogating existing word instances and sorrounding
	/// the possability of creating new instances for several purposes
	/// </summary>
	public class WordInstanceHelper
	{
		/// <summary>
		/// Check if an instance of word already exists and hosts the SelraNia Word add-in
		/// or Word exists and does not host the add-in (in case of false).
		/// </summary>
		/// <returns></returns>
		public static bool isNewInstanceOfWordRequired()
		{
			// True when no running Word is found or when the running Word does not have the add-in
			// connected.
			bool needsNewInstance = false;
			Application wordApp = null;

			try 
			{
				wordApp = (Application)Marshal.GetActiveObject("Word.Application");
			}
			catch 
			{
				needsNewInstance = true;
			}

			try
			{
				if (wordApp != null)
				{
					needsNewInstance = true;

					// Every add-in object is released after its check, even when the loop stops
					// early.
					foreach (COMAddIn oProcessor in wordApp.COMAddIns)   // this is causing a bottleneck
					{
						try
						{
							if (oProcessor.ProgId == "SelraNia.WordAddin.Connect" && oProcessor.Connect)
							{
								needsNewInstance = false;
								break;
							}
						}
						finally
						{
							UnmanagedResourceHandler.FinalReleaseComObj(oProcessor);
																														  
						}
					}
				}
			}
			catch { }
			finally
			{
				// Releases the Word instance in every case, including when none was found.
				UnmanagedResourceHandler.FinalReleaseComObj(wordApp);
			}

			return needsNewInstance;
		}
	}
}
