/*
 * Attachment bytes are fetched from the entity API through the shared client proxy, and every
 * other document operation fails at once with NotImplementedException. The class holds no fields,
 * so instances are interchangeable and calls need no particular order. Nothing is logged or sent
 * to the server before any of these exceptions is thrown, so callers must avoid those members or
 * catch the exception themselves.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using SelraNia.Client.Resources;
using SelraNia.Common;
using SelraNia.Client.Common;
using SelraNia.Common.Entities;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Excel;
using SelraNia.Common.Entities.Objects;
using SelraNia.Common.API;
using DataTable = System.Data.DataTable;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities.Objects.Appointment;


namespace SelraNia.Client.Logic.Logic
{
    /// <summary>
    /// Client implementation of IDocLogic in which only GetAttachmentData with an account id
    /// reaches the server; every other member throws NotImplementedException.
    /// </summary>
    public class DocLogic : IDocLogic
    {
        #region IDocLogic Members

        /// <summary>
        /// The attachment is neither created nor read, so no attachment id is produced for later
        /// calls such as UpdateAttachment or DeleteAttachment.
        /// </summary>
        public long AddAttachment(long docID, string fullFileName, AttachmentTypeEnum attachType, string notes, byte[] data, string displayText, bool addActivity, string reference = "")
        {
            throw new NotImplementedException();
        }

        public Doc AddToParent(long parentID, long childID, bool checkIfExists, bool copyFromParent)
        {
            throw new NotImplementedException();
        }

        public Doc AddUsers(long docID, long[] users, DocRightsEnum userType)
        {
            throw new NotImplementedException();
        }

        public Doc ChangeParent(long oldParentID, long newParentID, long childID)
        {
            throw new NotImplementedException();
        }

        public void DeleteAttachment(long attachID)
        {
            throw new NotImplementedException();
        }

        public void DocsFirstAccessedByDelegate(long[] docIDs)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The argument order differs from the server call, which takes the account id first and
        /// the attachment id second.
        /// </summary>
        public byte[] GetAttachmentData(long attachID, long accountID)
        {
            // The result of the entity API is returned as it comes, with no null check, caching or
            // logging here, so any value or exception from the server call reaches the caller
            // unchanged.
            return ClientProxy.Instance.EntityAPI.GetAttachmentData(accountID, attachID);
        }

        /// <summary>
        /// Without an account id no attachment data can be fetched, so this overload throws.
        /// </summary>
        public byte[] GetAttachmentData(long attachID)
        {
            throw new NotImplementedException();
        }

        public EntityIDDataSet GetAttachments(long docID)
        {
            throw new NotImplementedException();
        }

        public Doc GetDoc(long docID)
        {
            throw new NotImplementedException();
        }

        public SettingsCollection GetDocProperties(long docID)
        {
            throw new NotImplementedException();
        }

        public string GetDocProperty(long principalID, string propertiesSection, string propertiesKey, string defaultValue)
        {
            throw new NotImplementedException();
        }

        public List<Doc> GetDocs(EntityIDDataSet ds)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both GetDocsInFolder overloads throw, whether the status filter is an array or a single
        /// value, so neither can stand in for the other.
        /// </summary>
        public EntityIDDataSet GetDocsInFolder(long accountID, long folderID, bool showModifyOnly, RoleFlags Role, StatusEnum[] statuses)
        {
            throw new NotImplementedException();
        }

        public EntityIDDataSet GetDocsInFolder(long accountID, long folderID, bool showModifyOnly, RoleFlags Role, StatusEnum status)
        {
            throw new NotImplementedException();
        }

        public ICollection<ItemBriefInfo> GetItemsBreifInfo(long[] itemIDs)
        {
            throw new NotImplementedException();
        }

        public EntityIDDataSet GetParentDocs(long docID)
        {
            throw new NotImplementedException();
        }

        public EntityIDDataSet GetSubDocs(long docID)
        {
            throw new NotImplementedException();
        }

        public SettingsCollection GetUserProperties(long docID, long principalID)
        {
            throw new NotImplementedException();
        }

        public string GetUserProperty(long docID, long principalID, string propertiesSection, string propertiesKey, string defaultValue)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// HasImplicitRight and HasImplicitRightInt both throw, so neither form of the rights check
        /// is available from this class.
        /// </summary>
        public bool HasImplicitRight(long docID, long accountID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Every folder move in this class throws, including MoveFolderItems and UpdateItemsFolder,
        /// so items keep their current folder.
        /// </summary>
        public void MoveToFolder(long currentFolderID, long targetFolderID, long[] docIDs)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// RestoreFromRecycle throws as well, so a recycle move cannot be made or undone through
        /// this class.
        /// </summary>
        public void MoveToRecycle(long[] docIDs)
        {
            throw new NotImplementedException();
        }

        public Doc PublishDoc(long docID)
        {
            throw new NotImplementedException();
        }

        public Doc RemoveFromParent(long parentID, long childID)
        {
            throw new NotImplementedException();
        }

        public Doc RemoveUsers(long docID, long[] users, DocRightsEnum role)
        {
            throw new NotImplementedException();
        }

        public void RestoreFromRecycle(long[] docIDs)
        {
            throw new NotImplementedException();
        }

        public bool SendDocument(long docID, long[] toUsers, long[] ccUsers, string additionalText, string subject, bool addAsActivity)
        {
            throw new NotImplementedException();
        }

        public void SetAccountDirtyState(long[] docIDs, bool dirty)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A caller that omits authorizedUser passes 0, not null, because 0 is the declared default
        /// of the nullable parameter.
        /// </summary>
        public Doc SetCustomFieldValues(long docID, CustomFieldStruct[] customFields, bool updateReadOnlyFields = false, bool addActivity = true, bool enforceRequiredFields = true, long? authorizedUser = 0)
        {
            throw new NotImplementedException();
        }

        public void SetDocDirty(long docID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both SetDocProperties overloads throw, whether the properties arrive as a
        /// SettingsCollection or as a string.
        /// </summary>
        public Doc SetDocProperties(long docID, SettingsCollection properties)
        {
            throw new NotImplementedException();
        }

        public Doc SetDocProperties(long docID, string properties)
        {
            throw new NotImplementedException();
        }

        public Doc SetDocProperty(long docID, string propertiesSection, string propertiesKey, string propertiesValue)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both SetUserProperties overloads throw, whether the properties arrive as a
        /// SettingsCollection or as a string.
        /// </summary>
        public Doc SetUserProperties(long docID, long principalID, SettingsCollection properties)
        {
            throw new NotImplementedException();
        }

        public Doc SetUserProperties(long docID, long principalID, string properties)
        {
            throw new NotImplementedException();
        }

        public Doc SetUserProperty(long docID, long principalID, string propertiesSection, string propertiesKey, string propertiesValue)
        {
            throw new NotImplementedException();
        }

        public Doc StartItem(long accountID, CDocDataSet ds)
        {
            throw new NotImplementedException();
        }

        public void UpdateAttachment(long attachID, string name, string notes, byte[] data, string displayText, AttachmentTypeEnum AttachType)
        {
            throw new NotImplementedException();
        }

        public long[] MoveFolderItems(string sourcePath, string targetPath, UpdateFolderOptions options)
        {
            throw new NotImplementedException();
        }

        public void UpdateItemsFolder(long[] itemIDs, string[] fullPaths, UpdateFolderOptions options)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The out parameter newEntityID is never assigned, which the language permits because the
        /// body always throws, so a caller never receives a new id from this member.
        /// </summary>
        public CDocDataSet[] CreateDoc(long accountID, CDocDataSet ds, out long newEntityID, bool convertToCDoc)
        {
            throw new NotImplementedException();
        }

        public List<LimitedDoc> GetDocsByKeyField(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Calendar lookups made by CalendarLogic go straight to the entity API on the client
        /// proxy, not through this member.
        /// </summary>
        public List<CalendarReferenceItem> GetDocsByCalendarReference(long accountID, string calendarReference)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// CalendarLogic.SynchronizeScheduling reads these references from
        /// ClientProxy.Instance.EntityAPI directly, so calling this member instead would throw.
        /// </summary>
        public List<CalendarReferenceItem> GetDocsCalendarReferenceByUserID(long accountID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Scheduling changes are saved through UpdateDocsScheduling on the entity API, so this
        /// general batch update is not reached on that path.
        /// </summary>
        public CDocDataSet[] UpdateDocs(long accountID, CDocDataSet[] cds)
        {
            throw new NotImplementedException();
        }

        public InfluencingField GetInfluencingValues(long accountID, InfluencingField values)
        {
            throw new NotImplementedException();
        }

        public void CopyAttachments(long delegateID, long sourceID, long targetID)
        {
            throw new NotImplementedException();
        }

        public int HasImplicitRightInt(long docID, long accountID)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
