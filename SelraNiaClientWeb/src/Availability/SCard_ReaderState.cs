namespace SelraNia.Client.Web.Availability
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// This class models a change to the state of a card within a reader.
    /// </summary>
    public struct SCard_ReaderState
    {
#pragma warning disable 1591
        /// <summary>
        /// Must stay the first field: the struct is marshalled field by field in declaration order,
        /// so reordering breaks its layout.
        /// </summary>
        public string m_szReader;
        public IntPtr m_pvUserData;
        public uint m_dwCurrentState;
        public uint m_dwEventState;
        public uint m_cbAtr;
        /// <summary>
        /// Fixed at 32 bytes inline; m_cbAtr tells how many are valid.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
        public byte[] m_rgbAtr;
#pragma warning restore 1591
    }
}
