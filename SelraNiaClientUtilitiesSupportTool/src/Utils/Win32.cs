/*
 * Declares the kernel32 calls that ComRegister and Wow64 use to load a DLL, look up an export and
 * release the DLL.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SelraNia.Client.Utilities.SupportTool.Utils {
   public class Win32 {
      /// <summary>
      /// The default ANSI charset with LPStr lets the runtime bind to the ANSI LoadLibrary entry
      /// point.
      /// </summary>
      [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CallingConvention = CallingConvention.StdCall)]
      public static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)]string lpFileName);

      [DllImport("kernel32.dll", EntryPoint = "FreeLibrary", CallingConvention = CallingConvention.StdCall)]
      public static extern int FreeLibrary(IntPtr hModule);

      /// <summary>
      /// GetProcAddress takes only ANSI export names, hence LPStr.
      /// </summary>
      [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CallingConvention = CallingConvention.StdCall)]
      public static extern IntPtr GetProcAddress(IntPtr hModule,
          [MarshalAs(UnmanagedType.LPStr)]string lpProcName);
   }
}
