namespace SelraNia.Common.Types
{
    
    /// <summary>
    /// Enu for Simple Search Where Combo Box
    /// </summary>
    public enum SearchWhereUserInEnum
    {
        /// <summary>
        /// Starts at 1 with implicit values up to 13.
        /// </summary>
        Decision_Cc = 1,
        Decision_Entered_By,
        Decision_From,
        Decision_To,
        Meeting_Absents,
        Meeting_Distribution,
        Meeting_Entered_By,
        Meeting_From,
        Meeting_Participants,
        Task_Cc,
        Task_Entered_By,
        Task_From,
        Task_To
    }
}
