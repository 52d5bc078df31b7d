namespace SelraNia.Common.Types
{

    /// <summary>
    /// Serializable; 0 is NONE so the default means no rights. The meaning of the values follows
    /// the summaries below.
    /// </summary>
    [System.Serializable]
    public enum DocRightsEnum
    {
        /// <summary>
        /// [value:0] - user has no rights
        /// </summary>
        NONE = 0,
        
        /// <summary>
        /// [value:1] - user is the initiator
        /// </summary>
        ADMINISTRATOR = 1,
        
        /// <summary>
        /// [value:2] - user is a recipient
        /// </summary>
        RECIPIENT = 2,
        
        /// <summary>
        /// [value:3] - general viewer
        /// </summary>
        VIEWER = 3,

        /// <summary>
        /// [value:4] - user participates in a meeting
        /// </summary>
        MEETING_PARTICIPANT= 4,

        /// <summary>
        /// [value:5] - user is absent from a meeting
        /// </summary>
        MEETING_ABSENT= 5,

        /// <summary>
        /// [value:6] - user is explicit viewer
        /// </summary>
        EXPLICIT_VIEWER = 6,

        /// <summary>
        /// [value:7] - user is implicit viewer
        /// </summary>
        IMPLICIT_VIEWER = 7
    };
}
