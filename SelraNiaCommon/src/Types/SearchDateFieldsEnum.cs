/*
 * Date fields offered in search criteria. Only the first member is numbered and the rest count up
 * by one, so Decision_Decided_On is 2 and Task_Scheduled_To_Date is 19. Inserting a member in the
 * middle shifts every later value.
 */
namespace SelraNia.Common.Types
{
    
    /// <summary>
    /// Enum for Date Fields in Criteria combo box of drop-down Search
    /// </summary>
    public enum SearchDateFieldsEnum
    {
        Decision_Creation_Date = 1,
        Decision_Decided_On,
        Decision_Publish_Date,
        Decision_Effective_Of_Date,
        Meeting_Creation_Date,
        Meeting_Date,
        Meeting_End_Date,
        Meeting_Publish_Date,
        Task_Completion_Date,
        Task_Creation_Date,
        Task_Due_Date,
        Task_Original_Due_Date,
        Task_Send_Date,
        Task_Start_Date,
        Task_Status_Change_Date,
        Meeting_Modified_On,
        Decision_Modified_On,
        Task_Modified_On,
        Task_Scheduled_To_Date
    }
}
