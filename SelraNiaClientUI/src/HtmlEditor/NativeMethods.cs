using System;
using System.Runtime.InteropServices;
using System.Globalization;
using SelraNia.Common.Logging;

namespace SelraNia.Client.UI.HtmlEditor
{
	/// <summary>
	/// Summary description for NativeStructures.
	/// </summary>
	public class NativeStructures
	{
		/// <summary>LOGFONT</summary>
		[ StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto) ]
		public class LOGFONT
		{
			/// <summary>lfHeight</summary>
			internal int lfHeight =0;
			/// <summary>lfWidth</summary>
			internal int lfWidth =0;
			/// <summary>lfEscapement</summary>
			internal int lfEscapement =0;
			/// <summary>lfOrientation</summary>
			internal int lfOrientation =0;
			/// <summary>lfWeight</summary>
			internal int lfWeight =0;
			/// <summary>lfItalic</summary>
			internal byte lfItalic =0;
			/// <summary>lfUnderline</summary>
			internal byte lfUnderline =0;
			/// <summary>lfStrikeOut</summary>
			internal byte lfStrikeOut =0;
			/// <summary>lfCharSet</summary>
			internal byte lfCharSet =0;
			/// <summary>lfOutPrecision</summary>
			internal byte lfOutPrecision =0;
			/// <summary>lfClipPrecision</summary>
			internal byte lfClipPrecision =0;
			/// <summary>lfQuality</summary>
			internal byte lfQuality =0;
			/// <summary>lfPitchAndFamily</summary>
			internal byte lfPitchAndFamily =0;
			/// <summary>lfFaceName</summary>
			[ MarshalAs(UnmanagedType.ByValTStr,SizeConst=32) ]
			internal string lfFaceName =null;
		}
	}

	/// <summary>
	/// Summary description for NativeConstants.
	/// </summary>
	public class NativeConstants
	{
		/// <summary>HWND_TOPMOST = -1</summary>
		public const int HWND_TOPMOST = -1;
		/// <summary>HWND_BROADCAST = 0xFFFF</summary>
		public const int HWND_BROADCAST = 0xFFFF;
		/// <summary>SPI_GETICONTITLELOGFONT = 31</summary>
		public const int SPI_GETICONTITLELOGFONT = 31;
		/// <summary>SPI_SETICONTITLELOGFONT = 34</summary>
		public const int SPI_SETICONTITLELOGFONT = 34;
		/// <summary>SPIF_UPDATEINIFILE = 1</summary>
		public const int SPIF_UPDATEINIFILE = 1;
		/// <summary>SPIF_SENDWININICHANGE = 2</summary>
		public const int SPIF_SENDWININICHANGE = 2;
		/// <summary>SPIF_SENDCHANGE = 2</summary>
		public const int SPIF_SENDCHANGE = SPIF_SENDWININICHANGE;
		/// <summary>WM_WININICHANGE = 26</summary>
		public const int WM_WININICHANGE = 26;
		/// <summary>WM_SETTINGCHANGE = 26</summary>
		public const int WM_SETTINGCHANGE = WM_WININICHANGE;
	}

	/// <summary>
	/// Summary description for NativeDeclarations.
	/// </summary>
	public class NativeDeclarations
	{
		/// <summary>FindWindow</summary>
		/// <param name="lpClassName">lpClassName</param>
		/// <param name="lpWindowName">lpWindowName</param>
		/// <returns>Int.</returns>
		[ DllImport("user32.dll",SetLastError=true,CharSet=CharSet.Auto) ]
		public static extern int FindWindow(string lpClassName,string lpWindowName);
		
		/// <summary>PostMessage</summary>
		/// <param name="hWnd">hWnd</param>
		/// <param name="Msg">Msg</param>
		/// <param name="wParam">wParam</param>
		/// <param name="lParam">lParam</param>
		/// <returns>Int.</returns>
		[ DllImport("user32.dll",SetLastError=true,CharSet=CharSet.Auto) ]
		public static extern int PostMessage(int hWnd,int Msg,int wParam,IntPtr lParam);
		
		/// <summary>SendMessage</summary>
		/// <param name="hWnd">hWnd</param>
		/// <param name="Msg">Msg</param>
		/// <param name="wParam">wParam</param>
		/// <param name="lParam">lParam</param>
		/// <returns>Int.</returns>
		[ DllImport("user32.dll",SetLastError=true,CharSet=CharSet.Auto) ]
		public static extern int SendMessage(int hWnd,int Msg,int wParam,IntPtr lParam);
		
		/// <summary>SystemParametersInfo</summary>
		/// <param name="uiAction">uiAction</param>
		/// <param name="uiParam">uiParam</param>
		/// <param name="pvParam">pvParam</param>
		/// <param name="fWinIni">fWinIni</param>
		/// <returns>Bool.</returns>
		[ DllImport("user32.dll",SetLastError=true,CharSet=CharSet.Auto) ]
		public static extern bool SystemParametersInfo(int uiAction,int uiParam,IntPtr pvParam,int fWinIni);

        /// <summary>Gets the keyboard locale.</summary>
        /// <remarks>This function does not exist on Windows CE.</remarks>
        /// <param name="idThread">ID of the thread to query (0 for the current thread).</param>
        /// <returns>The keyboard layout in use, which is the low word of the result (high word is 0).</returns>
        [DllImport("user32.dll")]
        public static extern Int32 GetKeyboardLayout(Int32 idThread);

        /// <summary>Gets the current unmanaged thread ID</summary>
        [DllImport("kernel32.dll")]
        public static extern Int32 GetCurrentThreadId();
    }

	/// <summary>
	/// Summary description for NativeMethods.
	/// </summary>
	public class NativeMethods
	{
		/// <summary>
		/// Rebroadcasts the current icon title font to top-level windows with SendMessage; the
		/// system setting itself is not written.
		/// </summary>
		public static bool SetIconTitleFont()
		{
			return SetIconTitleFont(new NativeStructures.LOGFONT(),true,false);
		}

		/// <summary>
		/// Same as above, but with post set to true PostMessage queues the notification and returns
		/// without waiting for receivers.
		/// </summary>
		public static bool SetIconTitleFont(bool post)
		{
			return SetIconTitleFont(new NativeStructures.LOGFONT(),true,post);
		}

		/// <summary>
		/// Goes through SPI_SETICONTITLELOGFONT with SPIF_SENDCHANGE instead of a manual broadcast,
		/// so Windows sends the change notification itself.
		/// </summary>
		public static bool SetIconTitleFont(NativeStructures.LOGFONT font)
		{
			return SetIconTitleFont(font,false,false);
		}

		/// <summary>
		/// Returns false when allocation, reading the current setting or writing it fails; the
		/// result of SendMessage or PostMessage never affects the return value.
		/// </summary>
		public static bool SetIconTitleFont(NativeStructures.LOGFONT font,bool broadcastOnly,bool post)
		{
			// The marshaled LOGFONT size sizes the buffer and is passed as uiParam, so both
			// SystemParametersInfo calls agree on the struct length.
			uint size  = (uint)Marshal.SizeOf(font);
			IntPtr ptr = Marshal.AllocCoTaskMem((int)size);
			bool returnValue = (ptr != IntPtr.Zero);
			
			// copy the font to the pointer
			if(returnValue)
				returnValue = NativeDeclarations.SystemParametersInfo(NativeConstants.SPI_GETICONTITLELOGFONT,(int)size,ptr,0);
            // The buffer now holds the current icon title font; if that read failed, nothing is
            // broadcast or written.
            if (returnValue)
			{
				if(broadcastOnly)
				{
					// wParam names the changed setting so receivers can tell which system
					// parameter to reread.
					if(post)
						NativeDeclarations.PostMessage(NativeConstants.HWND_BROADCAST,NativeConstants.WM_SETTINGCHANGE,NativeConstants.SPI_SETICONTITLELOGFONT,ptr);
					else
						NativeDeclarations.SendMessage(NativeConstants.HWND_BROADCAST,NativeConstants.WM_SETTINGCHANGE,NativeConstants.SPI_SETICONTITLELOGFONT,ptr);
				}
				else
					returnValue=NativeDeclarations.SystemParametersInfo(NativeConstants.SPI_SETICONTITLELOGFONT,(int)size,ptr,NativeConstants.SPIF_SENDCHANGE);
			}
			
			// Freed on every path, including failed native calls.
			if(ptr != IntPtr.Zero)
				Marshal.FreeCoTaskMem(ptr);
			
			return returnValue;
		}

        /// <summary>Returns the CultureInfo of the current keyboard layout.</summary>
        /// <returns>The keyboard locale, or InvariantCulture when the current keyboard layout is undefined.</returns>
        /// <remarks>This function is not supported under Windows CE (always returns InvariantCulture).</remarks>
        public static CultureInfo GetKeyboardCulture()
        {
            try
            {
                // The low word of the keyboard layout is the language identifier, which the cast
                // keeps and CultureInfo takes as a culture id.
                return new CultureInfo( (Int16)NativeDeclarations.GetKeyboardLayout( NativeDeclarations.GetCurrentThreadId() ) );
            }
            catch (Exception exception)
            {
                // An id that CultureInfo cannot map throws; the failure is logged and the
                // invariant culture is returned, so callers always get a culture.
                Log.ClientLog.Error("GetKeyboardCulture failed.", exception);
                return CultureInfo.InvariantCulture;
            }
        }
    }
}
