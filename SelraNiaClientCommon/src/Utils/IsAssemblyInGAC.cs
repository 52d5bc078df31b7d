using System;
using System.Runtime.InteropServices;

namespace SelraNia.Client.Common.Utils
{
    /// <summary>
    /// Asks the global assembly cache (fusion) whether an assembly is installed.
    /// </summary>
    public static class IsAssemblyInGAC
    {
        // S_OK: the assembly is in the cache.
        private const int S_OK = 0;

        /// <summary>
        /// The name may be simple or fully qualified, for example
        /// "SelraNia, Version=5.0.0.0, Culture=neutral, PublicKeyToken=...".
        /// </summary>
        public static bool AssemblyExists(string assemblyName)
        {
            IAssemblyCache cache;
            if (CreateAssemblyCache(out cache, 0) != S_OK)
            {
                return false;
            }

            ASSEMBLY_INFO info = new ASSEMBLY_INFO();
            info.cbAssemblyInfo = (uint)Marshal.SizeOf(typeof(ASSEMBLY_INFO));
            return cache.QueryAssemblyInfo((uint)QUERYASMINFO_FLAG.QUERYASMINFO_FLAG_VALIDATE, assemblyName, ref info) == S_OK;
        }

        [DllImport("fusion.dll")]
        private static extern int CreateAssemblyCache(out IAssemblyCache ppAsmCache, int reserved);
    }
}
