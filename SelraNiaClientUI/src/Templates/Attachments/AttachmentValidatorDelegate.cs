/*
 * Callback signature that receives an attachment type id, a file path and an implementation kind,
 * and returns nothing.
 */
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Templates.Attachments
{
	public delegate void AttachmentValidatorDelegate(long typeId, string path, AttachmentImplementationEnum impl);
}
