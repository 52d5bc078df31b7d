/*
 * Registers or unregisters a COM server DLL. It loads the library, calls its exported
 * DllRegisterServer or DllUnregisterServer, and then frees the library. A load failure, a missing
 * export or a nonzero return code becomes an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace SelraNia.Client.Utilities.SupportTool.Utils {
    public class ComRegister {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate uint DllRegisterApi();

        public static void Register(string path, bool register) {
            IntPtr dlHandler = Win32.LoadLibrary(path);

            if (dlHandler == IntPtr.Zero) {
                throw new Exception(string.Format("Failed to load '{0}'.", path));
            }

            string methodName = register ? "DllRegisterServer" : "DllUnregisterServer";
            IntPtr registerApiPtr = Win32.GetProcAddress(dlHandler, methodName);

            if (registerApiPtr == IntPtr.Zero) {
                // Frees the library here because the exception skips the later FreeLibrary.
                Win32.FreeLibrary(dlHandler);

                throw new Exception(string.Format("'{0}' method not found.", methodName));
            }

            DllRegisterApi registerApi = (DllRegisterApi)Marshal.GetDelegateForFunctionPointer(registerApiPtr, typeof(DllRegisterApi));

            uint result = registerApi();

            // Frees the library before the result check, so it is released on both the success and
            // failure paths.
            Win32.FreeLibrary(dlHandler);

            // The export returns an HRESULT; 0 means success and any other value is shown as an
            // unsigned number.
            if (result != 0x00u) {
                throw new Exception(string.Format("Registration failed (error #{0}).", result));
            }
        }
    }
}
