using System;
using System.Runtime.InteropServices;
using System.Text;
using SelraNia.Client.Common.Utils;

namespace SelraNia.Client.Utilities.SupportTool.Utils {
   /// <summary>
   /// Walks the global assembly cache through fusion.dll.
   /// </summary>
   public static class AssemblyCache {
      [DllImport("fusion.dll")]
      private static extern int CreateAssemblyEnum(out IAssemblyEnum ppEnum, IntPtr pUnkReserved, IAssemblyName pName, ASM_CACHE_FLAGS dwFlags, IntPtr pvReserved);

      public static IAssemblyEnum CreateGACEnum() {
         IAssemblyEnum assemblyEnum;
         Marshal.ThrowExceptionForHR(CreateAssemblyEnum(out assemblyEnum, IntPtr.Zero, null, ASM_CACHE_FLAGS.ASM_CACHE_GAC, IntPtr.Zero));
         return assemblyEnum;
      }

      /// <summary>
      /// 0 while there is a next assembly; any other value ends the walk.
      /// </summary>
      public static int GetNextAssembly(IAssemblyEnum assemblyEnum, out IAssemblyName assemblyName) {
         return assemblyEnum.GetNextAssembly(IntPtr.Zero, out assemblyName, 0);
      }

      public static string GetName(IAssemblyName assemblyName) {
         // The first call only asks for the length.
         uint length = 0;
         assemblyName.GetName(ref length, null);
         StringBuilder name = new StringBuilder((int)length);
         assemblyName.GetName(ref length, name);
         return name.ToString();
      }

      public static Version GetVersion(IAssemblyName assemblyName) {
         uint high, low;
         assemblyName.GetVersion(out high, out low);
         return new Version((int)(high >> 16), (int)(high & 0xFFFF), (int)(low >> 16), (int)(low & 0xFFFF));
      }
   }
}
