namespace SelraNia.Client.Web.Availability
{
    /// <summary>
    /// Smart card state flags. CardState is used to indicate the current
    /// state of a reader, or the card within a reader, with a reader state
    /// monitoring operation.
    /// </summary>
    internal enum CARD_STATE
    {
        /// <summary>
        /// The application is unaware of the current state,
        /// and would like to know.
        /// </summary>
        UNAWARE = 0x0000,
        /// <summary>
        /// Ignore this reader.
        /// </summary>
        IGNORE = 0x0001,
        /// <summary>
        /// There is a difference between the state believed by the application,
        /// and the state known by the Service Manager. When this bit is set,
        /// the application may assume a significant state change has occurred
        /// on this reader.
        /// </summary>
        CHANGED = 0x0002,
        /// <summary>
        /// The Service Manager is not aware of the current state.
        /// </summary>
        UNKNOWN = 0x0004,
        /// <summary>
        /// The Service Manager is not aware of a system error such as a computer being turned off.
        /// </summary>
        UNAVAILABLE = 0x0008,
        /// <summary>
        /// There is no card in the reader.
        /// </summary>
        EMPTY = 0x0010,
        /// <summary>
        /// There is a card in the reader.
        /// </summary>
        PRESENT = 0x0020,
        /// <summary>
        /// There is a card in the reader with an ATR that matches
        /// one of the target cards. If this bit is set,
        /// PRESENT will be set as well.
        /// </summary>
        ATRMATCH = 0x0040,
        /// <summary>
        /// The card in the reader is allocated for exclusive use by another
        /// application. If this bit is set, PRESENT will be set as well.
        /// </summary>
        EXCLUSIVE = 0x0080,
        /// <summary>
        /// The card in the reader is in use by one or more other applications,
        /// but may be connected to in shared mode. If this bit is set, 
        /// PRESENT will be set as well.
        /// </summary>
        INUSE = 0x0100,
        /// <summary>
        /// There is an unresponsive card in the reader.
        /// </summary>
        MUTE = 0x0200,
        /// <summary>
        /// An unpowered card has been inserted.
        /// </summary>
        UNPOWERED = 0x0400,
    }
}
