using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using SelraNia.Client.API;
using SelraNia.Client.Common.Document;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Document.Logic.Properties;
using SelraNia.Document.Logic.Version5Objects;
using SelraNia.Shared.Resources.Messages;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Client.Common.Interfaces;

namespace SelraNia.Document.Logic.Helpers
{
    /// <summary>
    /// Moves a document from the older metadata format to the current one. Server data wins over
    /// the old metadata file, and the old file is the fallback for items the server does not
    /// return.
    /// </summary>
    public static class MigrationHelper
    {
        private const string CDocDataSetName = "CDocDataSet";

        private const string CDocDataSetNodeStart = "<CDocDataSet>";
        private const string CDocDataSetNodeEnd = "</CDocDataSet>";
        private const string CDocDataSetXPath = "//CDocDataSet";
        
        private const string DocsTableName = "Docs";
        private const string IsPrimaryColumnName = "IsPrimary";
        private const string DocIDColumnName = "DocID";
        private const string ReferenceColumnName = "Reference";

        public static bool ShouldDocumentMigrate(IDocumentExtender document)
        {
            return document.ShouldMigrate;
        }

        /// <summary>
        /// Imports and updates all docs in the document metadata file and removes the file afterwards. 
        /// Also deletes unknown bookmarks from the document (bookmarks that we did not add programmatically).
        /// </summary>
        /// <param name="document">The document to be updated (needs to be xml based). </param>
        /// <returns>A string containing the error messages if an error has occurred. null, if no errors.</returns>
        public static List<string> MigrateDocument(IDocumentExtender document)
        {
            // Errors are collected rather than thrown, so the caller always gets a list back. An
            // empty list means the migration succeeded.
            List<string> errors = new List<string>();

            // First, we make sure we have access to the server
            if (ABClientAPI.IpcProxy.ServerAvailabilityStatusAndError.Status != Client.Common.ConnectionStatus.Connected)
            {
                // Nothing is migrated while the server is offline, because the metadata step needs
                // server data.
                errors.Add(Resources.MigrationOffline);
                return errors;
            }

            try
            {
                // Always migrate meta-data BEFORE the document itself. This could invoke a "Citius" call!!!
                Log.ClientLog.Info("Migrating document metadata...");
                // The order matters: the metadata has to be in the doc data before
                // document.Migrate() runs, and a failure here skips all the later steps.
                MigrateMetaData(document, errors);

                // Migrate the document
                Log.ClientLog.Info("Migrating document itself...");
                document.Migrate();
                
                // Clean any VSTO NamedRanges and/or Doc variables
                Log.ClientLog.Info("Removing VSTO properties...");
                document.DeleteVSTOCustomProperties();

                // Delete any unknown bookmarks (bookmarks that was not added by us automatically).
                Log.ClientLog.Info("Deleting unknown bookmarks...");
                // Passing null to DeleteUnknownBookmarks is the call for all unknown bookmarks; no
                // exclusions are given.
                int deletedBookmarkCount = document.DeleteUnknownBookmarks(null);
                Log.ClientLog.InfoFormat("Deleted {0} unknown bookmarks.", deletedBookmarkCount);
            }
            catch (Exception ex)
            {
                string userError = Errors.UnexpectedError;
                var ltex = ExceptionHandler.ExtractLogicException(ex);
                if (ltex != null)
                {
                    // Only an access-control logic exception gets its own message. Any other logic
                    // exception is reported as the generic unexpected error without its message.
                    if (ltex.ErrorCode == ServerErrorCodes.NO_PERMISSION)
                    {
                        userError = Errors.MigrationNoPermissions;
                    }
                    errors.Add(userError);
                }
                else
                {
                    // Non-logic exceptions add their raw message, so the user has something
                    // specific to report.
                    errors.Add(Errors.UnexpectedError + " [" + ex.Message + "]");
                }
                Log.ClientLog.Error("Error on document migration", ex);
            }
            return errors;
        }

        private static void MigrateMetaData(IDocumentExtender document, List<string> errors)
        {
            // The metadata file sits next to the document, with the same name and an "xml"
            // extension.
            string migratePath = Path.ChangeExtension(Path.Combine(document.GetPath(), document.GetName()),
                                                      "xml");

            if (!File.Exists(migratePath))
            {
                throw new Exception(Errors.MetaDataFileNotFound);
            }

            // All are using by reference!
            List<string> referenceIdList = document.GetGuidsForMigration();

            // guidforitems seems to be list of references of all doc items in the document. 

            if (referenceIdList.Count == 0)
            {
                // With no references in the document there is nothing to migrate. The old file is
                // then kept, and the doc data is not serialized.
                errors.Add(Errors.NoItemExistInMetadata);
                return;
            }

            List<CDocDataSet> oldMetaDataDocs = LoadCDocsFromVersion5File(migratePath);

        
            long publisherUserId = Globals.AddinLogic.ApplicationUserId;
            bool makeItemDirty = false;

            // The publisher and the dirty flag come from the first old dataset only. Index 0 is
            // read without a count check, so an empty file list or Docs table throws here.
            if (oldMetaDataDocs[0] != null && oldMetaDataDocs[0].Docs[0] != null)
            {
                publisherUserId = oldMetaDataDocs[0].Docs[0].FromUser;
                // When the first primary doc's status is 11, every migrated item is marked Dirty.
                makeItemDirty = (oldMetaDataDocs[0].PrimaryDoc.Status == 11);
            }
  
            var oldDocumentIds = new List<long>();

            foreach (var oldMetaData in oldMetaDataDocs)
            {
                // Negative DocIDs are left out of the server request.
                if (oldMetaData.PrimaryDoc.DocID >= 0)
                {
                    oldDocumentIds.Add(oldMetaData.PrimaryDoc.DocID);
                }
            }
            var cdocsFromServer = GetUpdatedCDocsFromServer(referenceIdList, oldDocumentIds, publisherUserId);
            
            document.DocVariableFacade.EnsureDocDataInstance();
            
            foreach (string referenceId in referenceIdList)
            {
                // The first item that cannot be resolved stops the migration. Items already added
                // stay in memory, but they are not serialized and the old file is not deleted.
                if (!MigrateItem(document, errors, oldMetaDataDocs, cdocsFromServer, referenceId, makeItemDirty)) return;
            }

            // Save the changes
            document.DocVariableFacade.SerializeDocData();

            // Delete old file
            File.Delete(migratePath);
        }

        /// <summary>
        /// Returns false only when the item can be found neither on the server nor in the old
        /// metadata. In that case an error has already been added.
        /// </summary>
        private static bool MigrateItem(IDocumentExtender document, List<string> errors, List<CDocDataSet> oldMetaDataDocs, List<CDocDataSet> serverCDocs, string guid, bool makeItemDirty)
        {
            CDocDataSet serverCDoc = CDocHelper.FindDocInList(serverCDocs, guid);

            if (serverCDoc == null)
            {
                // The version age is too old or this document was never published before. 
                // We take the doc from the publication itself. Ugly dep - but it allows us to still change edit area
                // in the doc item library dll! This is better then the assembly will need to reference the logic JIC:)
                CDocDataSet result = GetItemFromOldMetaData(errors, oldMetaDataDocs, guid);

                if (result == null)
                {
                    return false;
                }

                // The item was not found on the server by reference, so the server list is
                // searched again by DocID from the old metadata.
                serverCDoc = CDocHelper.FindDocInList(serverCDocs, result.PrimaryDoc.DocID);

                if (serverCDoc == null)
                {
                    serverCDoc = result;
                
                    // Although CDoc is a new creation (not being overridden), 
                    // some properties still need to be set:
                    DocumentUpgradeHelper.UpgradeCDoc(serverCDoc);    
                }
                else
                {
                    // Merge in the missing details from old docs - which are primarily Reference and CustomTemplateName
                    serverCDoc.PrimaryDoc.Reference = result.PrimaryDoc.Reference;
                }
            }

            // Merge CDocs
            var mergedCDoc = new CDocDataSet();
            // The data is merged into a fresh dataset and accepted, so the item starts with no
            // pending changes.
            mergedCDoc.Merge(serverCDoc);
            mergedCDoc.AcceptChanges();

            var item = new DocumentItem(mergedCDoc);
            // SetItemTemplate can throw when no template exists at all. That exception aborts the
            // whole migration.
            SetItemTemplate(item); 

            if (makeItemDirty)
            {
                item.Status = DocumentItemStatus.Dirty;
            }

            document.DocVariableFacade.DocData.DocumentItems.Add(item);
            return true;

        }

        /// <summary>
        /// The BaseDoc item gets a Header template, and every other item type gets an Item
        /// template.
        /// </summary>
        private static void SetItemTemplate(DocumentItem item)
        {
            // migration starts here!
            string typeName = item.Datasource.PrimaryDoc.CustomTemplateName;
            EditAreaTemplateType templateType;

            if (item.ItemType == DocTypeEnum.Meeting)
            {
                templateType = EditAreaTemplateType.Header;
            }
            else
            {
                templateType = EditAreaTemplateType.Item;
            }

            // Find the edit area
            var template = GetItemTemplate(typeName, templateType);

            if (template != null)
            {
                item.FormatPath = template.Path;
            }
        }

        /// <summary>
        /// Looks for a template in this order: by name, then the settings default, then the
        /// standard template, then any template of that type. Throws only if all four find nothing.
        /// </summary>
        private static IEditAreaTemplate GetItemTemplate(string typeName, EditAreaTemplateType templateType)
        {
            // 1. Find the EditArea according to our future DocType property
            IEditAreaTemplate result = EditAreaTemplateHelper.GetTemplateByName(templateType, typeName);

            if (result != null)
            {
                return result;
            }

            // 2. Get Default Edit Area from settings
            result = EditAreaTemplateHelper.GetSettingsDefaultTemplate(templateType);

            if (result != null)
            {
                return result;
            }

            // 3. Get windows standard
            result = EditAreaTemplateHelper.FindStandardTemplate(templateType);

            if (result != null)
            {
                return result;
            }

            // 4. Give up and grab any edit area in our doc!
            result = EditAreaTemplateHelper.GetFirstTemplate(templateType);

            if (result != null)
            {
                return result;
            }

            throw new Exception("No templates are defined.");
        }

        /// <summary>
        /// Returns null, after adding an error, when the reference is not in the old metadata and
        /// the fallback does not find a reference-less BaseDoc.
        /// </summary>
        private static CDocDataSet GetItemFromOldMetaData(List<string> errors, List<CDocDataSet> oldMetaDataDocs, string guid)
        {
            CDocDataSet doc = CDocHelper.FindDocInList(oldMetaDataDocs, guid);
            if (doc == null)
            {
                // The item does not exist in the old doc data, but it does on the server (otherwise, we'd not be here)
                // Since it does not exist in the local doc data, it means its the first time we see it - which is 
                // the only the header.

                doc = GetCDocWithoutGuid(oldMetaDataDocs);
                // Only a header (BaseDoc) may be matched without a reference. Any other
                // reference-less doc counts as a failure.
                if (doc == null || doc.PrimaryDoc.DocType != (int)DocTypeEnum.Meeting)
                {
                    // The message reads "doc isnot null" when a doc was found but is not a
                    // BaseDoc.
                    Log.ClientLog.Error("Migration data failure [doc is" + (doc != null ? "not" : "") + " null]");
                    errors.Add(Resources.MigrationDataFailure);
                    return null;
                }
            }
            // Decision items are treated as process items
            if (doc.PrimaryDoc.DocType == (int)DocTypeEnum.Decision)
            {
                // The DocType is changed in place on the loaded old dataset.
                MigrateDecision(doc);
            }

            return doc;
        }

        private static void MigrateDecision(CDocDataSet doc)
        {
            // Decision items are treated as process items.
            doc.PrimaryDoc.DocType = (int)DocTypeEnum.Task;
        }

        private static List<CDocDataSet> GetUpdatedCDocsFromServer(List<string> oldDocumentGuids, List<long> oldDocumentIds, long publisherUserId)
        {
            // A null result from the server is turned into an empty list, so callers never receive
            // null.
            var result = ((IClientAPI)ABClientAPI.IpcProxy).EntityAPI.GetClientDocsEx(publisherUserId, oldDocumentGuids.ToArray(), oldDocumentIds.ToArray());

            var resultsAsList = new List<CDocDataSet>();
            if (result != null)
            {
                resultsAsList.AddRange(result);
            }

            return resultsAsList;
        }

        public static List<CDocDataSet> LoadCDocsFromVersion5File(string path)
        {
            return LoadMetaDataFromVersion5File(path).Docs;
        }

        public static Version5Objects.MeetingMetaData LoadMetaDataFromVersion5File(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            Version5Objects.MeetingMetaData result;
            const string metaDataFileExtension = "Xml";

            // Whatever extension the path has, it is switched to "Xml" before the file is read.
            string contentFilePath = Path.ChangeExtension(path, metaDataFileExtension);

            if (!File.Exists(contentFilePath))
            {
                throw new FileNotFoundException(string.Format("Could not find meeting meta-data file: '{0}'.", contentFilePath));
            }

            try
            {
                using (var reader = new XmlTextReader(contentFilePath))
                {
                    var serializer = new XmlSerializer(typeof(Version5Objects.MeetingMetaData));
                    result = (Version5Objects.MeetingMetaData)serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                // Any read or deserialize failure is wrapped in a SerializationException, with the
                // original exception kept as the inner exception.
                throw new SerializationException(string.Format("Could not deserialize the meeting meta-data file: '{0}'.", contentFilePath), e);
            }

            return result;
        }

        /// Basically every item needs a guid, since selrania refreshes the docs by guid. 
        /// However, before va_9 we didn't require the doc to have references, so we migrate the header item!
        private static CDocDataSet GetCDocWithoutGuid(List<CDocDataSet> docs)
        {
            // Returns the first doc whose primary reference is null or empty, or null if there is
            // none.
            foreach (CDocDataSet doc in docs)
            {
                if (doc.PrimaryDoc.IsReferenceNull() || doc.PrimaryDoc.Reference == String.Empty)
                {
                    return doc;
                }
            }
            return null;
        }
    }
}
