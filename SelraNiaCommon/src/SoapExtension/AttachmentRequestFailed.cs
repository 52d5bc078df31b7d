/*
 * Callback signature that reports an exception together with the attachment's file name,
 * attachment type and open flag.
 */
namespace SelraNia.Common.SoapExtension
{
    using System;
    using SelraNia.Common.Types;

    public delegate void AttachmentRequestFailed(Exception ex, string filename, AttachmentTypeEnum attachType, bool open);
}
