/*
 * Plain data for adding a sub-item: an optional type ID, a type name, a delegate that copies a
 * description, and attachment IDs to duplicate. The three-argument constructor chains to the
 * four-argument one with null, so AttachmentsToDuplicate is null unless it is given.
 */
using System.Windows.Forms;
using System.Collections.Generic;

namespace SelraNia.Client.Common.View.QADE
{
    public class AddSubItemEventArgs
    {
        public long? TypeID;
        public string TypeName;
        public MethodInvoker DescriptionCopyDelegate;
        public List<long> AttachmentsToDuplicate;

        public AddSubItemEventArgs(long? typeId, string typeName, MethodInvoker descriptionCopyDelegate)
            : this(typeId, typeName, descriptionCopyDelegate, null)
        { }

        public AddSubItemEventArgs(long? typeId, string typeName, MethodInvoker descriptionCopyDelegate, List<long> attachmentsToDuplicate)
        {
            TypeID = typeId;
            TypeName = typeName;
            DescriptionCopyDelegate = descriptionCopyDelegate;
            AttachmentsToDuplicate = attachmentsToDuplicate;
        }
    }
}
