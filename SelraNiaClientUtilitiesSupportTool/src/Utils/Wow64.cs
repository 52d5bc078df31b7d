/*
 * Reports whether the operating system is 64-bit. A process with 8-byte pointers is already
 * 64-bit. Otherwise it asks kernel32's IsWow64Process whether this 32-bit process runs under
 * WOW64. The export is looked up at run time, so a system without it yields false rather than a
 * load failure.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SelraNia.Client.Utilities.SupportTool.Utils {
   using Process = System.Diagnostics.Process;
   public class Wow64 {
      [UnmanagedFunctionPointer(CallingConvention.StdCall)]
      public delegate bool IsWow64ProcessApi(IntPtr hProcess, out bool wow64Process);

      public static bool Is64BitSystem() {
         if (IntPtr.Size == 8) { return true; }
         return IsWow64Process();
      }

      public static bool IsWow64Process() {
         IntPtr kernel32Handle = Win32.LoadLibrary("kernel32.dll");

         if (kernel32Handle == IntPtr.Zero) {
            throw new Exception("Failed to load system kernel.");
         }

         IntPtr isWow64ProcessPtr = Win32.GetProcAddress(kernel32Handle, "IsWow64Process");

         bool result = false;
         // A zero pointer means the export is absent, and result stays false.
         if (isWow64ProcessPtr != IntPtr.Zero) {
            // In this case, OS knows IsWow64Process. Now you can map Delegate-instance to it.
            IsWow64ProcessApi isWow64ProcessApi = (IsWow64ProcessApi)Marshal.GetDelegateForFunctionPointer(
               isWow64ProcessPtr, typeof(IsWow64ProcessApi));

            isWow64ProcessApi.Invoke(Process.GetCurrentProcess().Handle, out result);
         }

         // Balances the LoadLibrary call, which added a reference to kernel32.
         Win32.FreeLibrary(kernel32Handle);

         return result;
      }
   }
}
