/*
 * Actions a best practice can trigger, numbered explicitly from None = 0 to Respond = 6.
 */
namespace SelraNia.Common.BestPractice
{
    public enum BestPracticeActionType 
    { 
        None = 0, 
        Forward = 1, 
        SubActionMail = 2, 
        SubActionDocument = 3, 
        Decline = 4, 
        Complete = 5, 
        Respond = 6 
    }
}
