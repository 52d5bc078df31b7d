/*
 * Declares a COM interface, bound by GUID through IUnknown, whose one method reads an install
 * reference item's data.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SelraNia.Client.Common.Utils
{
    [ComImport]
    [Guid("582dac66-e678-449f-aba6-6faaec8a9394")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInstallReferenceItem
    {
        /// <summary>
        /// PreserveSig keeps the HRESULT as the int result, and the data comes back as a marshalled
        /// FUSION_INSTALL_REFERENCE array.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetReference([MarshalAs(UnmanagedType.LPArray)] out FUSION_INSTALL_REFERENCE[] ppRefData, uint dwFlags, IntPtr pvReserved); 
    }
}
