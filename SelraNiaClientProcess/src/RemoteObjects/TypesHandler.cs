/*
 * Serves template, favourite and default-type requests for the client process by combining
 * TemplateAPI and FieldAPI calls with a local cache and local storage. Most remote calls share one
 * shape: one API call inside a try block, SOAP and web failures routed to HandleSoapException and
 * HandleWebException, and a null result when a handler returns. Methods that fetch full template
 * datasets write them to the cache through CacheHelper. The FromLocal methods later read and
 * filter that cache without calling the server. Favourite templates are mirrored into the user's
 * cached CSettingsDataSet, and default types are kept as string entries in StorageManager, keyed
 * by user and document type.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Logging;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.DataSets;
using SelraNia.Client.Common.Interfaces.IpcProcess.Types;
using SelraNia.Client.Common;
using SelraNia.Client.Web;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Commands;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Process.Managers;
using System.Web.Services.Protocols;
using System.Net;
using System.IO;
using SelraNia.Client.Process.Helpers;

namespace SelraNia.Client.Process.RemoteObjects
{
    public class TypesHandler : BaseHandler, ITypesHandler
    {
        /// <summary>
        /// A timeout while sending a template with an embedded attachment is reported as a server
        /// timeout with attachments; every other web error uses the base mapping.
        /// </summary>
        protected override void HandleWebException(WebException webEx, object[] types = null)
        {
            // Only CreateTemplateAndFields and UpdateTemplatesAndFields pass types, each wrapping
            // its single template so this check can look for an embedded attachment; all other
            // callers fall through to the base mapping.
            if (webEx.Status == WebExceptionStatus.Timeout && types != null && CTemplateDataset.HasEmbeddedAttahment((CTemplateDataset[])types))
            {
                // The status is logged before the IpcUnavailableException takes the place of the
                // original WebException.
                Log.ClientLog.Debug(String.Format("WebException occured, status = {0}", webEx.Status.ToString()), webEx);
                throw IpcUnavailableException.Create(IpcUnavailableReason.ServerTimeoutWithAttachments);
            }
            else
                base.HandleWebException(webEx, types);
        }

        #region Private Methods
        /// <summary>
        /// Suffixes for the StorageManager keys built by GetKeyForUser and GetKeyForAllUser; the
        /// Doc key serves Meeting and Multi, and the Mail key serves every other type.
        /// </summary>
        private readonly string defaultActionMailType = "DefaultActionMailType";
        private readonly string defaultActionDocType = "DefaultActionDocType";

        //Get User Settings from Settings Cache
        private CSettingsDataSet GetUserSettings(long userID)
        {
            // Reads the settings entity for userID through CacheAccessor; callers edit the
            // returned dataset and store it back with CacheHelper.CacheEntity.
            return Common.Cache.CacheAccessor.GetEntity<CSettingsDataSet>(userID, false);
        }

        //Convert ID dataset to long array
        private Int64[] EntityIDsToArray(EntityIDDataSet entityIDsDS)
        {
            // Copies EntityID from each IDS row in row order; an empty dataset gives an empty
            // array.
            Int64[] ids = new Int64[entityIDsDS.IDS.Rows.Count];
            for (int i = 0; i < entityIDsDS.IDS.Rows.Count; i++)
            {
                ids[i] = entityIDsDS.IDS[i].EntityID;
            }
            return ids;
        }

        //Get default type key for user
        private string GetKeyForUser(long userID, DocTypeEnum docType)
        {
            // Any doc type not listed below, such as Task, uses the mail key.
            string typeKey = defaultActionMailType;
            if (docType == DocTypeEnum.Meeting || docType == DocTypeEnum.Multi)
                typeKey = defaultActionDocType;
            else if (docType == DocTypeEnum.ActionMail || docType == DocTypeEnum.Decision || docType == DocTypeEnum.None)
                typeKey = defaultActionMailType;
            // Per-user key, for example user 42 with Meeting gives "42_DefaultActionDocType".
            return string.Format("{0}_{1}", userID, typeKey);
        }

        //Get default type key for all users
        private string GetKeyForAllUser(long userID, DocTypeEnum docType)
        {
            // Picks the same suffix as GetKeyForUser but without the user prefix, so Meeting gives
            // just "DefaultActionDocType" and the entry is the same for every userID.
            string typeKey = defaultActionMailType;
            if (docType == DocTypeEnum.Meeting || docType == DocTypeEnum.Multi)
                typeKey = defaultActionDocType;
            else if (docType == DocTypeEnum.ActionMail || docType == DocTypeEnum.Decision || docType == DocTypeEnum.None)
                typeKey = defaultActionMailType;
            return string.Format("{0}", typeKey);
        }

        #endregion

        #region Public Methods

        //Favorite Type related Methods
        public void AddToFavorites(long userID, long templateID)
        {
            try
            {
                TemplateAPI.Instance.AddToFavorites(userID, templateID);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
        }

        //Type related Methods
        public CTemplateDataset[] CreateTemplateAndFields(long userID, CTemplateDataset dsTemplate)
        {
            // result stays null when a handler returns, which also skips the caching below.
            CTemplateDataset[] result = null;
            try
            {
                result = TemplateAPI.Instance.CreateTemplateAndFields(userID, dsTemplate);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                // The template is wrapped in an array so the overridden HandleWebException can
                // check it for an embedded attachment on a timeout.
                HandleWebException(webEx, new CTemplateDataset[] { dsTemplate });
            }
            if (result != null)
            {
                // Every dataset the server returns is cached under userID, so
                // GetAllAvailableTemplatesFromLocal can find it later.
                CacheHelper<CTemplateDataset>.CacheEntities(userID, result);
            }
            return result;
        }

        public void RemoveFromFavorites(long userID, long templateID)
        {
            try
            {
                TemplateAPI.Instance.RemoveFromFavorites(userID, templateID);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
        }

        public CTemplateDataset[] UpdateTemplatesAndFields(long userID, CTemplateDataset dsTemplate)
        {
            CTemplateDataset[] result = null;
            try
            {
                // The server API takes an array, so the single template is wrapped; the same array
                // form is passed to the web handler.
                result = TemplateAPI.Instance.UpdateTemplatesAndFields(userID, new CTemplateDataset[] { dsTemplate });
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx, new CTemplateDataset[] { dsTemplate });
            }
            if (result != null)
            {
                CacheHelper<CTemplateDataset>.CacheEntities(userID, result);
            }
            return result;
        }

        /// <summary>
        /// Sends the enable flag for all templateIDs in one call; the cache is not touched here, so
        /// cached Disabled flags stay as they were until the templates are fetched again.
        /// </summary>
        public void EnableTemplates(long accountID, long[] templateIDs, bool enable)
        {
            try
            {
                TemplateAPI.Instance.EnableTemplates(accountID, templateIDs, enable);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
        }

        /// <summary>
        /// docType is not sent to the server; the full list is fetched and then filtered or used
        /// locally according to docType.
        /// </summary>
        public CEntityList GetAllAvailableTemplates(long accountID, TemplateAccessRightsEnum[] accessRights, TemplateState templateState, DocTypeEnum docType)
        {
            CEntityList result = null;
            try
            {
                result = TemplateAPI.Instance.GetAllAvailableTemplates(accountID, accessRights, templateState);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            // The returned list is never null: after a handled failure or a null server result,
            // the caller gets an empty CEntityList.
            CEntityList returnResult = new CEntityList();
            if (result != null)
            {
                //Need to populate the list DS with all the Typess and then accepting changes should do the trick for populating the table 
                if (docType == DocTypeEnum.Multi)
                {//Include ALL templates in result and update the settings table
                    // For Multi, the server list is returned unchanged and is also used to rebuild
                    // the favourite templates in the cached settings.
                    returnResult = result;
                    CSettingsDataSet setting = GetUserSettings(accountID);                  
                    // Clearing and then accepting leaves the table empty with nothing pending, so
                    // the rows added below replace the old favourites rather than merging with
                    // them.
                    setting.FavoriteTemplates.Clear();
                    setting.FavoriteTemplates.AcceptChanges();
                    foreach (CEntityList.ListRow row in returnResult.List.Rows)
                    {
                        if (row.IsFavorite)
                        {
                            setting.FavoriteTemplates.AddFavoriteTemplatesRow(row.EntityID, row.TStamp, row.Name, row.CanEdit, row.EntitySubType);
                        }
                    }
                    // Commits the added rows before the settings are written back to the cache.
                    setting.FavoriteTemplates.AcceptChanges();
                    CacheHelper<CSettingsDataSet>.CacheEntity(accountID, setting);
                }
                else
                {
                    //Show all templates of selected type only as result
                    foreach (CEntityList.ListRow row in result.List.Rows)
                    {
                        // Keeps only rows whose EntitySubType equals the numeric docType; for
                        // example, with Meeting only Meeting rows are copied into the new list.
                        if (row.EntitySubType == (int)docType)
                        {
                            returnResult.List.AddListRow(row.EntityID, row.TStamp, row.Name, row.OwnerName, row.OwnerIsGroup,
                                row.IsFavorite, row.CanEdit, row.CanDelete, row.CanUse, row.CanSetRight, row.AccessRight, row.EntitySubType, row.IsActive);
                        }
                    }
                    // Commits the copied rows so the returned list carries no pending additions.
                    returnResult.AcceptChanges();
                }
            }
            return returnResult;
        }

        public CTemplateDataset[] GetAllAvailableTemplatesFromLocal(long accountID, DocTypeEnum docType)
        {
            // Reads every template cached for accountID; nothing is fetched from the server.
            CTemplateDataset[] result = CacheHelper<CTemplateDataset>.GetEntities(accountID);
            // A null cache result is returned as null; for Multi, every cached template is
            // returned.
            if (docType != DocTypeEnum.Multi && result != null)
            {
                List<CTemplateDataset> templates = new List<CTemplateDataset>();
                foreach (CTemplateDataset template in result)
                {
                    // Each cached dataset is expected to hold at least one Template row, and the
                    // DocType of its first row decides the match.
                    if (template.Template[0].DocType == (int)docType)
                    {
                        templates.Add(template);
                    }
                }
                result = templates.ToArray();
            }
            return result;
        }

        public CEntityList GetAllAvailableTemplatesListFromLocal(long accountID, DocTypeEnum docType)
        {
            // Builds CEntityList rows from the cached templates, the same row type
            // GetAllAvailableTemplates returns; a null cache result gives an empty list.
            CTemplateDataset[] dsTypes = GetAllAvailableTemplatesFromLocal(accountID, docType);
            CEntityList result = new CEntityList();
            if (dsTypes != null)
            {
                foreach (CTemplateDataset ds in dsTypes)
                {
                    CTemplateDataset.TemplateRow temp = ds.Template[0];
                    // Owner and rights are looked up by accountID itself, so OwnerName is filled
                    // only when the account appears in Principals, and OwnerIsGroup is true only
                    // when that principal is a group.
                    CTemplateDataset.PrincipalsRow owner = ds.Principals.FindByPrincipalID(accountID);
                    CTemplateDataset.TemplateRightsRow right = ds.TemplateRights.FindByPrincipalID(accountID);
                    // An ADMINISTRATOR right makes both CanDelete and CanSetRight true; with no
                    // rights row, AccessRight is NoPermission and both flags are false; IsActive
                    // is the inverse of Disabled.
                    result.List.AddListRow(temp.TemplateID, temp.TStamp, temp.Name,
                        owner == null ? null : owner.PrincipalName, owner != null && owner.PrincipalType == (int)PrincipalTypeEnum.GROUP,
                        temp.IsFavorite, temp.CanEdit, right != null && right.Right == (int)TemplateAccessRightsEnum.ADMINISTRATOR, temp.CanUse,
                        right != null && right.Right == (int)TemplateAccessRightsEnum.ADMINISTRATOR, right == null ? (int)TemplateAccessRightsEnum.NoPermission : right.Right, temp.DocType, !temp.Disabled);
                }
            }
            return result;
        }

        public EntityIDDataSet GetNewestVersionsTemplates(long userID, EntityIDDataSet exisitingItemsAndTimeStamps)
        {
            EntityIDDataSet deliveredTypes = null;
            try
            {
                // Sends the IDs and timestamps the client already holds and returns the server's
                // EntityIDDataSet as it is; nothing is cached.
                deliveredTypes = TemplateAPI.Instance.GetNewestVersionsTemplates(userID, exisitingItemsAndTimeStamps);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return deliveredTypes;
        }

        /// <summary>
        /// Unlike GetNewestVersionsTemplates, this returns full template datasets and caches them
        /// under userID.
        /// </summary>
        public CTemplateDataset[] GetNewestVersionsTemplatesThick(long userID, EntityIDDataSet exisitingItemsAndTimeStamps)
        {
            CTemplateDataset[] result = null;
            try
            {
                result = TemplateAPI.Instance.GetNewestVersionsTemplatesThick(userID, exisitingItemsAndTimeStamps);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            if (result != null)
            {
                CacheHelper<CTemplateDataset>.CacheEntities(userID, result);
            }
            return result;
        }

        public CTemplateDataset[] GetClientTemplates(long accountID, long[] templateIDs)
        {
            // There is no try block, so SOAP and web exceptions from this call reach the caller
            // without the handler mapping, and caching runs only when the call returns.
            CTemplateDataset[] res = TemplateAPI.Instance.GetClientTemplates(accountID, templateIDs);
            CacheHelper<CTemplateDataset>.CacheEntities(accountID, res);
            return res;
        }

        /// <summary>
        /// Single-template fetch that does use the handlers; a handled failure returns null and
        /// caches nothing.
        /// </summary>
        public CTemplateDataset[] GetClientTemplate(long accountID, long templateID)
        {
            CTemplateDataset[] result = null;
            try
            {
                result = TemplateAPI.Instance.GetClientTemplate(accountID, templateID);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            if (result != null)
            {
                CacheHelper<CTemplateDataset>.CacheEntities(accountID, result);
            }
            return result;
        }

        public void RemoveFavoriteTemplateFromSettings(long userID, long templateID)
        {
            // No server call is made here; the method only edits the cached settings.
            CSettingsDataSet result = GetUserSettings(userID);
            CSettingsDataSet.FavoriteTemplatesDataTable favoriteTemplates = result.FavoriteTemplates;
            CSettingsDataSet.FavoriteTemplatesRow row = favoriteTemplates.FindByTemplateID(templateID);
            // A template that is not among the favourites leaves the settings untouched and not
            // re-cached.
            if (row == null)
            {
                return;
            }
            favoriteTemplates.RemoveFavoriteTemplatesRow(row);
            favoriteTemplates.AcceptChanges();
            // Writes the edited settings back so later reads of the cache see the removal.
            CacheHelper<CSettingsDataSet>.CacheEntity(userID, result);
        }

        public void AddFavoriteTemplateToSettings(long userID, CTemplateDataset template)
        {
            CSettingsDataSet result = GetUserSettings(userID);
            CSettingsDataSet.FavoriteTemplatesDataTable favoriteTemplates = result.FavoriteTemplates;
            CTemplateDataset.TemplateRow tt = template.Template[0];
            // The template's first Template row supplies the ID and values; an existing favourite
            // is updated in place, otherwise a new row is added.
            CSettingsDataSet.FavoriteTemplatesRow row = favoriteTemplates.FindByTemplateID(tt.TemplateID);
            if (row != null)
            {
                // Only CanEdit, Name and TStamp are refreshed on an existing row; its stored doc
                // type is left as it was.
                row.CanEdit = tt.CanEdit;
                row.Name = tt.Name;
                row.TStamp = tt.TStamp;
                row.AcceptChanges();
            }
            else
            {
                favoriteTemplates.AddFavoriteTemplatesRow(tt.TemplateID, tt.TStamp, tt.Name, tt.CanEdit, tt.DocType);
            }
            favoriteTemplates.AcceptChanges();
            CacheHelper<CSettingsDataSet>.CacheEntity(userID, result);
        }


        //Get standard fields for the client
        public FieldDataSet GetPublicFields(long accountID)
        {
            // Two server calls in order: first the public field IDs, then the fields for them;
            // neither is wrapped, so SOAP and web exceptions propagate unmapped.
            EntityIDDataSet typesIds = FieldAPI.Instance.GetPublicFields(accountID);
            //Get the fields for the public field IDs
            return FieldAPI.Instance.GetFields(accountID, typesIds);
        }

        //Type related methods
        public long GetDefaultType(long userID, DocTypeEnum docType)
        {
            // 0 means no default; it is also what the method returns when no source yields a type
            // or when reading fails.
            long typeID = 0;
            try
            {
                // Lookup order is the per-user key, then the shared key, then the cached settings;
                // each later source is tried only while the ID is still 0.
                string typeKey = GetKeyForUser(userID, docType);
                //get from local Storage
                string defValue = StorageManager.Instance.Read<string>(typeKey, "0");
                // A stored value that is not a number makes Parse throw; the outer catch logs it,
                // and the method returns 0.
                typeID = Int64.Parse(defValue);
                if(typeID == 0)
                {
                    typeKey = GetKeyForAllUser(userID, docType);
                    //get from local Storage
                    defValue = StorageManager.Instance.Read<string>(typeKey, "0");
                }
                // When the per-user value was non-zero, this parses the same string again and
                // keeps it.
                typeID = Int64.Parse(defValue);
                if (typeID == 0)
                {
                    //get default type from settings dataset
                    try
                    {
                        CSettingsDataSet result = GetUserSettings(userID);
                        long meetingID = 0;
                        // Only Meeting and Task have a fallback in the settings, read from the
                        // first Documents row; any other type stays 0.
                        if (docType == DocTypeEnum.Meeting && result != null && result.UserDetails.Rows.Count > 0)
                        {
                            meetingID = result.Documents[0].MeetingTemplate;
                        }
                        if (docType == DocTypeEnum.Task && result != null && result.UserDetails.Rows.Count > 0)
                        {
                            meetingID = result.Documents[0].TaskTemplate;
                        }
                        // Any failure while reading the settings is swallowed by the empty catch,
                        // leaving typeID at 0.
                        typeID = meetingID;
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to get aCTIONdOC default type from local storage, for user : " + userID, ex);
            }
            return typeID;
        }

        public void SetDefaultType(long userID, long typeID, DocTypeEnum docType)
        {
            try
            {
                // Only the per-user key is written, so this method never sets the shared key that
                // GetDefaultType checks second.
                string typeKey = GetKeyForUser(userID, docType);
                //save to local Storage
                StorageManager.Instance.Write(typeKey, typeID.ToString());
            }
            catch (Exception ex)
            {
                // Storage failures are logged and not rethrown, so the caller gets no signal that
                // the default was not saved.
                Log.ClientLog.Error("Failed to set ActionMail default type in local storage, for user : " + userID + "type id : " + typeID, ex);
            }
        }
        #endregion
    }
}
