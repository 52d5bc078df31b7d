/*
 * Declares COM interop for the .NET global assembly cache: IAssemblyCache installs, uninstalls and
 * queries assemblies, IAssemblyEnum walks names one at a time, IAssemblyName reads and compares
 * each identity, and IAssemblyCacheItem writes a new assembly through streams, with the structs
 * and flag enums those calls pass. Methods marked PreserveSig return raw HRESULT ints that the
 * caller must check, while IAssemblyCacheItem methods throw on failure.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.Utils
{
    #region FUSION_INSTALL_REFERENCE

    /// <summary>
    /// cbSize must hold Marshal.SizeOf of this struct before a call; with CharSet.Unicode both
    /// strings marshal as UTF-16 pointers naming the item that holds the reference.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public struct FUSION_INSTALL_REFERENCE
    {
        public uint cbSize;
        public uint dwFlags;
        public Guid guidScheme;
        public string szIdentifier;
        public string szNonCannonicalData;
    }


    #endregion FUSION_INSTALL_REFERENCE

    #region ASSEMBLY_INFO

    /// <summary>
    /// cbAssemblyInfo must hold the struct's marshaled size on entry; cchBuf is the character
    /// capacity of pszCurrentAssemblyPathBuf, which receives the assembly path.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public struct ASSEMBLY_INFO
    {
        public UInt32 cbAssemblyInfo;
        public UInt32 dwAssemblyFlags;
        public UInt64 uliAssemblySizeInKB;
        public string pszCurrentAssemblyPathBuf;
        public UInt32 cchBuf;
    }

    #endregion ASSEMBLY_INFO

    #region IAssemblyCache, IAssemblyEnum, IAssemblyName

    #region IAssemblyCache

    /// <summary>
    /// Every method returns its HRESULT as an int, 0 for success and negative for failure, without
    /// raising an exception.
    /// </summary>
    [ComImport]
    [Guid("e707dcde-d1cd-11d2-bab9-00c04f8eceae")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAssemblyCache
    {
        /// <summary>
        /// pulDisposition receives an IASSEMBLYCACHE_UNINSTALL_DISPOSITION value as a UInt32, for
        /// example 2 when the assembly is still in use; cast it to read it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int UninstallAssembly(
                              [In] UInt32 dwFlags,
                              [In, MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName,
                              [In, MarshalAs(UnmanagedType.LPArray)] FUSION_INSTALL_REFERENCE[] pRefData,
                              out UInt32 pulDisposition
);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int QueryAssemblyInfo([In] UInt32 dwFlags,
                               [In, MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName,
                               ref ASSEMBLY_INFO pAsmInfo
);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int CreateAssemblyCacheItem(
                             [In] UInt32 dwFlags,
                             [In] IntPtr pvReserved,
                             out IAssemblyCacheItem ppAsmItem,
                             [In, MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName
);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int CreateAssemblyScavenger(
                                     [MarshalAs(UnmanagedType.IUnknown)] out object ppAsmScavenger
);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int InstallAssembly(
                             [In] UInt32 dwFlags,
                             [In, MarshalAs(UnmanagedType.LPWStr)] string pszManifestFilePath,
                             [In, MarshalAs(UnmanagedType.LPArray)] FUSION_INSTALL_REFERENCE[] pRefData
);
    }

    public enum IASSEMBLYCACHE_UNINSTALL_DISPOSITION
    {
        IASSEMBLYCACHE_UNINSTALL_DISPOSITION_UNINSTALLED = 1,
        IASSEMBLYCACHE_UNINSTALL_DISPOSITION_STILL_IN_USE = 2,
        IASSEMBLYCACHE_UNINSTALL_DISPOSITION_ALREADY_UNINSTALLED = 3,
        IASSEMBLYCACHE_UNINSTALL_DISPOSITION_DELETE_PENDING = 4,
        IASSEMBLYCACHE_UNINSTALL_DISPOSITION_HAS_INSTALL_REFERENCES = 5,
        IASSEMBLYCACHE_UNINSTALL_DISPOSITION_REFERENCE_NOT_FOUND = 6
    }

    /// <summary>
    /// Passed, cast to UInt32, as the dwFlags of InstallAssembly.
    /// </summary>
    public enum IASSEMBLYCACHE_INSTALL_FLAG
    {
        IASSEMBLYCACHE_INSTALL_FLAG_REFRESH = 1,
        IASSEMBLYCACHE_INSTALL_FLAG_FORCE_REFRESH = 2
    }

    #endregion IAssemblyCache

    #region IAssemblyEnum

    [ComImport]
    [Guid("21b8916c-f28e-11d2-a473-00c04f8ef448")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAssemblyEnum
    {
        /// <summary>
        /// Returns 0 while it yields a name in ppName; any other value ends the walk or reports
        /// failure, so a loop continues only on 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetNextAssembly(
                             [In] IntPtr pvReserved,
                             out IAssemblyName ppName,
                             [In] UInt32 dwFlags
);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Reset();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Clone(
                   out IAssemblyEnum ppEnum
);
    }

    /// <summary>
    /// Bit 1 parses the string as a full display name and bit 2 fills unset properties with
    /// defaults; 3 asks for both.
    /// </summary>
    public enum CREATE_ASM_NAME_OBJ_FLAGS
    {
        CANOF_PARSE_DISPLAY_NAME = 0x1,
        CANOF_SET_DEFAULT_VALUES = 0x2,
    }

    #endregion IAssemblyEnum

    #region IAssemblyName

    [ComImport]
    [Guid("CD193BC0-B4BC-11d2-9833-00C04FC31D2E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAssemblyName
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetProperty(ASM_NAME PropertyId,
                         IntPtr pvProperty,
                         UInt32 cbProperty
);

        /// <summary>
        /// pcbProperty carries the buffer size in bytes on entry and the size needed or written on
        /// return, so a short buffer reveals how much to allocate.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetProperty(ASM_NAME PropertyId,
                         IntPtr pvProperty,
                         ref UInt32 pcbProperty
);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Finalize();

        /// <summary>
        /// pccDisplayName is the StringBuilder's capacity in characters going in; VERSION | CULTURE
        /// | PUBLIC_KEY_TOKEN, which is 0x7, puts those three parts in the name.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetDisplayName([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder szDisplayName,
                            ref UInt32 pccDisplayName,
                            ASM_DISPLAY_FLAGS dwDisplayFlags
);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int BindToObject(ref Guid refIID,
                          [MarshalAs(UnmanagedType.IUnknown)] object pUnkSink,
                          [MarshalAs(UnmanagedType.IUnknown)] object pUnkContext,
                          [MarshalAs(UnmanagedType.LPWStr)]string szCodeBase,
                          Int64 llFlags,
                          IntPtr pvReserved,
                          UInt32 cbReserved,
                          out IntPtr ppv
);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetName(ref UInt32 lpcwBuffer,
                     [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwzName
);


        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetVersion(out UInt32 pdwVersionHi,
                        out UInt32 pdwVersionLow
);

        /// <summary>
        /// dwCmpFlags picks the compared parts; a result of 0 means they match.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int IsEqual(IAssemblyName pName,
                     ASM_CMP_FLAGS dwCmpFlags
);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Clone(
                   out IAssemblyName pName
);
    }

    #region ASM_NAME

    /// <summary>
    /// Ids follow declaration order from 0, so ASM_NAME_NAME is 3 and ASM_NAME_MAJOR_VERSION is 4;
    /// inserting or moving a member sends every later id to the wrong native property.
    /// </summary>
    public enum ASM_NAME
    {
        ASM_NAME_PUBLIC_KEY = 0,
        ASM_NAME_PUBLIC_KEY_TOKEN,
        ASM_NAME_HASH_VALUE,
        ASM_NAME_NAME,
        ASM_NAME_MAJOR_VERSION,
        ASM_NAME_MINOR_VERSION,
        ASM_NAME_BUILD_NUMBER,
        ASM_NAME_REVISION_NUMBER,
        ASM_NAME_CULTURE,
        ASM_NAME_PROCESSOR_ID_ARRAY,
        ASM_NAME_OSINFO_ARRAY,
        ASM_NAME_HASH_ALGID,
        ASM_NAME_ALIAS,
        ASM_NAME_CODEBASE_URL,
        ASM_NAME_CODEBASE_LASTMOD,
        ASM_NAME_NULL_PUBLIC_KEY,
        ASM_NAME_NULL_PUBLIC_KEY_TOKEN,
        ASM_NAME_CUSTOM,
        ASM_NAME_NULL_CUSTOM,
        ASM_NAME_MVID,
        ASM_NAME_MAX_PARAMS,
    }

    #endregion ASM_NAME

    #region ASM_CMP_FLAGS

    [Flags()]
    public enum ASM_CMP_FLAGS
    {
        NAME = 0x1,
        MAJOR_VERSION = 0x2,
        MINOR_VERSION = 0x4,
        BUILD_NUMBER = 0x8,
        REVISION_NUMBER = 0x10,
        PUBLIC_KEY_TOKEN = 0x20,
        CULTURE = 0x40,
        CUSTOM = 0x80,
        /// <summary>
        /// ALL ORs the bits 0x1 through 0x80 into 0xFF; DEFAULT, 0x100, lies outside it.
        /// </summary>
        ALL = (NAME | MAJOR_VERSION | MINOR_VERSION
               | REVISION_NUMBER | BUILD_NUMBER
               | PUBLIC_KEY_TOKEN | CULTURE | CUSTOM),
        DEFAULT = 0x100
    }

    #endregion ASM_CMP_FLAGS

    #region ASM_DISPLAY_FLAGS

    [Flags()]
    public enum ASM_DISPLAY_FLAGS
    {
        VERSION = 0x1,
        CULTURE = 0x2,
        PUBLIC_KEY_TOKEN = 0x4,
        PUBLIC_KEY = 0x8,
        CUSTOM = 0x10,
        PROCESSORARCHITECTURE = 0x20,
        LANGUAGEID = 0x40
    }

    #endregion ASM_DISPLAY_FLAGS

    #region ASM_CACHE_FLAGS

    [Flags()]
    public enum ASM_CACHE_FLAGS
    {
        ASM_CACHE_ZAP = 0x1,
        ASM_CACHE_GAC = 0x2,
        ASM_CACHE_DOWNLOAD = 0x4,
    }

    #endregion ASM_CACHE_FLAGS

    #endregion IAssemblyName

    #region IAssemblyCacheItem

    /// <summary>
    /// Without PreserveSig, a failure HRESULT here surfaces as a COMException instead of a return
    /// value.
    /// </summary>
    [ComImport]
    [Guid("9E3AAEB4-D1CD-11D2-BAB9-00C04F8ECEAE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAssemblyCacheItem
    {
        void CreateStream([In] UInt32 dwFlags,
                           [In, MarshalAs(UnmanagedType.LPWStr)] string pszStreamName,
                           [In] UInt32 dwFormat,
                           [In] UInt32 dwFormatFlags,
                           out System.Runtime.InteropServices.ComTypes.IStream ppIStream,
                           ref Int64 puliMaxSize
);

        /// <summary>
        /// Commits the streams written through CreateStream into the cache; AbortItem discards the
        /// item instead.
        /// </summary>
        void Commit([In] UInt32 dwFlags,
                     out Int64 pulDisposition
);

        void AbortItem();

    }

    #endregion IAssemblyCacheItem

    #endregion IAssemblyCache, IAssemblyEnum, IAssemblyName
}
