/*
 * Duplicates a document dataset for a user under several copy flags and also returns an out
 * typeConverted flag. The longer overload adds copyFromUser and isSubItem flags.
 */
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Interfaces
{
    public interface IDocDuplcationHelper
    {
        CDocDataSet Duplicate(long userID, CDocDataSet dsDoc, bool copyAttachments, bool copySubDocs, bool carrySubDocs,
            bool evaluateDynamicFields, out bool typeConverted);

        CDocDataSet Duplicate(long userID, CDocDataSet dsDoc, bool copyAttachments, bool copySubDocs, bool carrySubDocs,
    bool evaluateDynamicFields, out bool typeConverted, bool copyFromUser, bool isSubItem);
    }
}
