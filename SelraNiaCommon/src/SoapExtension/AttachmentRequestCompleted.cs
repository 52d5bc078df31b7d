/*
 * Callback signature that receives an exception, a byte array and the attachment progress details.
 */
namespace SelraNia.Common.SoapExtension
{
    using System;
    using SelraNia.Common.Types;

    public delegate void AttachmentRequestCompleted(Exception ex, byte[] bytes, AttachmentProgressNotifierDetails details);
}
