/*
 * Declares the core document contract that task, meeting and decision logic extend: reading docs
 * and their parent and child links, attachments, folders, the recycle bin, property sets per doc
 * and per user, publishing, custom fields and bulk client updates. Many mutating calls return the
 * updated Doc.
 */
using SelraNia.Common.Types;
using System.Collections;
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;
using SelraNia.Common.Excel;
using SelraNia.Common.ABQL.SimpleSearch;
using SelraNia.Common.ClientDataSets;
using System.Collections.Generic;
using SelraNia.Common.Entities.Objects;
using SelraNia.Common.Entities.Objects.Appointment;

namespace SelraNia.Common.API
{
    public interface IDocLogic
    {
        Doc GetDoc(long docID);
        /// <summary>
        /// Turns an ID data set, such as the one GetSubDocs, GetDocsInFolder or GetParentDocs
        /// return, into Doc objects.
        /// </summary>
        List<Doc> GetDocs(EntityIDDataSet ds);
        EntityIDDataSet GetSubDocs(long docID);
        /// <summary>
        /// The two overloads differ only in taking one status or an array of statuses.
        /// </summary>
        EntityIDDataSet GetDocsInFolder(long accountID, long folderID, bool showModifyOnly, RoleFlags Role, StatusEnum status);
        EntityIDDataSet GetDocsInFolder(long accountID, long folderID, bool showModifyOnly, RoleFlags Role, StatusEnum[] statuses);
        EntityIDDataSet GetParentDocs(long docID);


        EntityIDDataSet GetAttachments(long docID);
        void CopyAttachments(long delegateID, long sourceID, long targetID);
        /// <summary>
        /// Returns a long ID, the attachID that UpdateAttachment, DeleteAttachment and
        /// GetAttachmentData take; reference defaults to an empty string.
        /// </summary>
        long AddAttachment(long docID, string fullFileName, AttachmentTypeEnum attachType, string notes, byte[] data, string displayText, bool addActivity, string reference = "");

        Doc AddToParent(long parentID, long childID, bool checkIfExists, bool copyFromParent);
        Doc AddUsers(long docID, long[] users, DocRightsEnum userType);

        void DeleteAttachment(long attachID);

        void MoveToFolder(long currentFolderID, long targetFolderID, long[] docIDs);

        void MoveToRecycle(long[] docIDs);
        void RestoreFromRecycle(long[] docIDs);
        Doc RemoveFromParent(long parentID, long childID);
        Doc RemoveUsers(long docID, long[] users, DocRightsEnum role);

        bool SendDocument(long docID, long[] toUsers, long[] ccUsers, string additionalText, string subject, bool addAsActivity);
        void SetDocDirty(long docID);

        /// <summary>
        /// Properties are addressed by section and key, with defaultValue supplied for a missing
        /// key.
        /// </summary>
        string GetDocProperty(long principalID, string propertiesSection, string propertiesKey, string defaultValue);
        SettingsCollection GetDocProperties(long docID);
        /// <summary>
        /// Whole property sets are written either as a string or as a SettingsCollection;
        /// SetDocProperty writes one section/key value.
        /// </summary>
        Doc SetDocProperties(long docID, string properties);
        Doc SetDocProperties(long docID, SettingsCollection properties);
        Doc SetDocProperty(long docID, string propertiesSection, string propertiesKey, string propertiesValue);

        /// <summary>
        /// User properties use the same section/key scheme, scoped to one doc and one principal.
        /// </summary>
        string GetUserProperty(long docID, long principalID, string propertiesSection, string propertiesKey, string defaultValue);
        SettingsCollection GetUserProperties(long docID, long principalID);
        Doc SetUserProperties(long docID, long principalID, string properties);
        Doc SetUserProperties(long docID, long principalID, SettingsCollection properties);
        Doc SetUserProperty(long docID, long principalID, string propertiesSection, string propertiesKey, string propertiesValue);

        Doc ChangeParent(long oldParentID, long newParentID, long childID);

        Doc PublishDoc(long docID);
        /// <summary>
        /// Optional arguments default to leaving read-only fields alone, adding an activity and
        /// enforcing required fields; authorizedUser is nullable yet defaults to 0, not null.
        /// </summary>
        Doc SetCustomFieldValues(long docID, CustomFieldStruct[] customFields, bool updateReadOnlyFields = false, bool addActivity = true, bool enforceRequiredFields = true, long? authorizedUser = 0);
        bool HasImplicitRight(long docID, long accountID);
        /// <summary>
        /// Same doc and account check as HasImplicitRight, returning an int instead of a bool.
        /// </summary>
        int HasImplicitRightInt(long docID, long accountID);
    
    	void UpdateAttachment(long attachID, string name, string notes, byte[] data, string displayText, AttachmentTypeEnum attachType);
        byte[] GetAttachmentData(long attachID);
        /// <summary>
        /// This overload adds an accountID to the attachment ID.
        /// </summary>
        byte[] GetAttachmentData(long attachID, long accountID);

        void SetAccountDirtyState(long[] docIDs, bool dirty);
        void DocsFirstAccessedByDelegate(long[] docIDs);

        /// <summary>
        /// Builds an item for an account from a client doc data set and returns it as a Doc.
        /// </summary>
        Doc StartItem(long accountID, CDocDataSet ds);

        ICollection<ItemBriefInfo> GetItemsBreifInfo(long[] itemIDs);

        /// <summary>
        /// Takes item IDs and full paths as separate arrays; UpdateFolderOptions is shared with
        /// MoveFolderItems.
        /// </summary>
        void UpdateItemsFolder(long[] itemIDs, string[] fullPaths, UpdateFolderOptions options);

        /// <summary>
        /// Works on paths rather than folder IDs and returns an array of item IDs.
        /// </summary>
        long[] MoveFolderItems(string sourcePath, string targetPath, UpdateFolderOptions options);

        /// <summary>
        /// lastXDays limits the search by days, and results come back as LimitedDoc rather than
        /// full Doc.
        /// </summary>
        List<LimitedDoc> GetDocsByKeyField(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays);
        List<CalendarReferenceItem> GetDocsByCalendarReference(long accountID, string calendarReference);
        List<CalendarReferenceItem> GetDocsCalendarReferenceByUserID(long accountID);
        /// <summary>
        /// Takes and returns arrays of client data sets, so many docs go in one call.
        /// </summary>
        CDocDataSet[] UpdateDocs(long accountID, CDocDataSet[] cds);
    
        InfluencingField GetInfluencingValues(long accountID, InfluencingField values);
	}
}
