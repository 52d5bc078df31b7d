/*
 * Scope of a best practice: creator, recipient or common, numbered 1 to 3.
 */
namespace SelraNia.Common.BestPractice
{
    public enum BestPracticeType { CreatorBestPractice = 1, RecipientBestPractice = 2, CommonBestPractice = 3 }
}
