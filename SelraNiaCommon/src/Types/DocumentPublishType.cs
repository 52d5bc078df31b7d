/*
 * Three ways to publish a document, implicitly numbered 0 to 2.
 */
namespace SelraNia.Common.Types
{
    public enum DocumentPublishType
    {
        Attachment,
        Link,
        SingleActionItem
    }
}
