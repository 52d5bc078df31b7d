using System;
using System.Runtime.InteropServices;

namespace SelraNia.Client.UI.Spelling
{
	/// <summary>
	/// Consumes various Win32 Apis
	/// </summary>
	internal sealed class Win32Api
	{
		/// <summary>
		/// With CharSet.Auto the strings are marshalled as Unicode on current Windows.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

		[DllImport("user32.dll")]
		public static extern int SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int GetWindowRect(IntPtr hWnd, ref RECT lpRect);

		/// <summary>
		/// The HWND overload takes the special insert-after values; the IntPtr overload takes a
		/// real window handle.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SetWindowPos(IntPtr hWnd, HWND hWndInsertAfter, int x, int y, int cx, int cy, SWP wFlags);
		[DllImport("user32.dll")]
		public static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SWP wFlags);

		[DllImport("user32.dll")]
		public static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

		/// <summary>
		/// The entry point is bound explicitly to GetWindowLongA. The GWL values are negative
		/// offsets into the window data.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetWindowLongA")]
		public static extern uint GetWindowLong(IntPtr hWnd, GWL nIndex);

		/// <summary>
		/// The enum to obtain window longs.
		/// </summary>
		public enum GWL : int
		{
			EXSTYLE = -20,
			HINSTANCE = -6,
			HWNDPARENT = -8,
			ID = -12,
			STYLE = -16,
			USERDATA = -21,
			WNDPROC = -4
		}

		/// <summary>
		/// The field order must stay Left, Top, Right, Bottom to match the native RECT layout that
		/// is filled through ref.
		/// </summary>
		public struct RECT
		{
			public int Left;        // x position of upper-left corner
			public int Top;         // y position of upper-left corner
			public int Right;       // x position of lower-right corner
			public int Bottom;      // y position of lower-right corner
		}

		/// <summary>
		/// TOP and DESKTOP are both 0, so they cannot be told apart once converted.
		/// </summary>
		public enum HWND : int
		{
			/// <summary>
			/// Places the window at the top of the Z order.
			/// </summary>
			TOP = 0,

			/// <summary>
			/// Places the window at the bottom of the Z order. If the hWnd parameter 
			/// identifies a topmost window, the window loses its topmost status 
			/// and is placed at the bottom of all other windows.
			/// </summary>
			BOTTOM = 1,

			/// <summary>
			/// Places the window above all non-topmost windows. 
			/// The window maintains its topmost position even when it is deactivated.
			/// </summary>
			TOPMOST = -1,

			/// <summary>
			/// Places the window above all non-topmost windows (that is, behind all topmost windows). 
			/// This flag has no effect if the window is already a non-topmost window.
			/// </summary>
			NOTOPMOST = -2,

			/// <summary>
			/// The window receives the HWND_BROADCAST message.
			/// When a window with that name is created, it also receives the HWND_BROADCAST message.
			/// </summary>
			BROADCAST = 0xffff,

			/// <summary>
			/// The message-only window does not receive messages broadcast to top-level windows; 
			/// see the description of the HWND_BROADCAST value.
			/// </summary>
			MESSAGE = -3,

			DESKTOP = 0,
		}

		/// <summary>
		/// Returning false from the callback stops EnumWindows early.
		/// </summary>
		public delegate bool CallBackPtr(IntPtr hWnd, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern int EnumWindows(CallBackPtr lpEnumFunc, IntPtr lParam);

		[Flags]
		public enum SWP : int
		{
			NOSIZE = 0x0001,
			NOMOVE = 0x0002,
			NOZORDER = 0x0004,
			NOREDRAW = 0x0008,
			NOACTIVATE = 0x0010,
			FRAMECHANGED = 0x0020,
			SHOWWINDOW = 0x0040,
			HIDEWINDOW = 0x0080,
			NOCOPYBITS = 0x0100,
			NOOWNERZORDER = 0x0200,
			NOSENDCHANGING = 0x0400,
			DEFERERASE = 0x2000,
			ASYNCWINDOWPOS = 0x4000,
			DRAWFRAME = FRAMECHANGED,
			/// <summary>
			/// NOREPOSITION is 512, i.e. 0x0200, the same bit as NOOWNERZORDER, just as DRAWFRAME
			/// aliases FRAMECHANGED.
			/// </summary>
			NOREPOSITION = 512//NOOWNERZORDER
		}


		/// <summary>
		/// LEFT, LTRREADING and RIGHTSCROLLBAR are 0, so HasFlag is always true for them.
		/// OVERLAPPEDWINDOW is 0x300 = WINDOWEDGE|CLIENTEDGE; PALETTEWINDOW is 0x188 =
		/// WINDOWEDGE|TOOLWINDOW|TOPMOST.
		/// </summary>
		[Flags]
		public enum WS_EX : uint
		{
			ACCEPTFILES = 0x00000010u,
			APPWINDOW = 0x00040000u,
			CLIENTEDGE = 0x00000200u,
			CONTEXTHELP = 0x00000400u,
			CONTROLPARENT = 0x00010000u,
			DLGMODALFRAME = 0x00000001u,
			LAYERED = 0x00080000,
			LAYOUTRTL = 0x00400000,
			LEFT = 0x00000000u,
			LEFTSCROLLBAR = 0x00004000u,
			LTRREADING = 0x00000000u,
			MDICHILD = 0x00000040u,
			NOACTIVATE = 0x08000000u,
			NOINHERITLAYOUT = 0x00100000u,
			NOPARENTNOTIFY = 0x00000004u,
			OVERLAPPEDWINDOW = 0x00000300u,
			PALETTEWINDOW = 0x00000188u,
			RIGHT = 0x00001000u,
			RIGHTSCROLLBAR = 0x00000000u,
			RTLREADING = 0x00002000u,
			STATICEDGE = 0x00020000u,
			TOOLWINDOW = 0x00000080u,
			TOPMOST = 0x00000008u,
			TRANSPARENT = 0x00000020u,
			WINDOWEDGE = 0x00000100u
		};

	}
}
