/*
 * Duplicates a document through DocFactory and then adjusts the copy on the client side. For a
 * task that has parents, it asks the user whether the copy should join the same parent items. It
 * then reports, through an out flag, whether duplication gave the copy a different custom template
 * than the original. A single shared instance serves all callers.
 */
using System;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Shared.Resources;
using System.Windows.Forms;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Helpers
{
    public class DocDuplicationHelper : IDocDuplcationHelper
    {
        static DocDuplicationHelper instance;
        public static DocDuplicationHelper Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The static constructor builds the only instance, and the private constructor keeps other
        /// code from creating more.
        /// </summary>
        static DocDuplicationHelper()
        {
            instance = new DocDuplicationHelper();
        }

        private DocDuplicationHelper()
        {
        }

        public SelraNia.Common.ClientDataSets.CDocDataSet Duplicate(long userID, SelraNia.Common.ClientDataSets.CDocDataSet origData, bool copyAttachments, bool copySubDocs, bool carrySubDocs, bool evaluateDynamicFields, out bool typeConverted)
        {
            // Passes false for both forceOwnership and isSubItem.
            return Duplicate(userID, origData, copyAttachments, copySubDocs, carrySubDocs, evaluateDynamicFields, out typeConverted, false, false);
        }

        public SelraNia.Common.ClientDataSets.CDocDataSet Duplicate(long userID, SelraNia.Common.ClientDataSets.CDocDataSet origData, bool copyAttachments, bool copySubDocs, bool carrySubDocs, bool evaluateDynamicFields, out bool typeConverted, bool forceOwnership, bool isSubItem)
        {
            SelraNia.Common.ClientDataSets.CDocDataSet newData = null;
            typeConverted = false;
            newData = DocFactory.Instance.Duplicate(userID, origData, copyAttachments, copySubDocs, carrySubDocs, evaluateDynamicFields, forceOwnership, isSubItem);

            if (origData.PrimaryDoc.DocType == (int)SelraNia.Common.Types.DocTypeEnum.Task && origData.DocParents.Count > 0)
            {
                // Parent rows are copied only if the user answers Yes. Each copied row keeps the
                // original's parent, subject, view right, type and reference, but is stamped with
                // the current time.
                if (MessageBox.Show(string.Format(Messages.Information.ConnectToParentItems, origData.PrimaryDoc.Subject), Captions.Duplicate, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    foreach (SelraNia.Common.ClientDataSets.CDocDataSet.DocParentsRow prow in origData.DocParents)
                        newData.DocParents.AddDocParentsRow(prow.ParentID, prow.Subject, prow.CanView, DateTime.Now, prow.DocType, prow.Reference);
                }
            }

            if (newData != null && newData.PrimaryDoc != null && !newData.PrimaryDoc.IsCustomTemplateIDNull())
            {
                // A null template counts as 0. For example, if the original has no template and
                // the copy has template 5, typeConverted becomes true.
                if ((origData.PrimaryDoc.IsCustomTemplateIDNull() ? 0 : origData.PrimaryDoc.CustomTemplateID) != newData.PrimaryDoc.CustomTemplateID)
                    typeConverted = true;
            }

            return newData;
        }
    }
}
