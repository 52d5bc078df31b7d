/*
 * Keeps a Word document's stored item data in one in-memory DocumentData, loaded lazily through
 * DocumentVariableManager on top of a VariableReaderWriter bound to the same document.
 * EnsureDocDataInstance must run before DocData or SerializeDocData, which otherwise throw
 * InvalidOperationException. If reading the stored data fails, the facade rebuilds it from the
 * server, one record per stored item guid. Writes go back through the manager, either all at once
 * or per item, while single named values such as the publish type go straight to the reader.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Meeting;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Common.Meeting.DocumentVariables;
using Microsoft.Office.Interop.Word;
using SelraNia.Client.Common;
using SelraNia.Common.Logging;
using static SelraNia.Document.Office.Word.V2007.Helpers.DocumentOperationsHelper;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Types;

namespace SelraNia.Document.Office.Word.V2007.Variables
{
    public class DocVariableFacade : IDocVariableFacade
    {
        private Microsoft.Office.Interop.Word.Document _document;
        /// <summary>
        /// Set only by EnsureDocDataInstance, or copied in CopyDataTo. Guards DocData and
        /// SerializeDocData.
        /// </summary>
        private bool _dataDeserialized;
        /// <summary>
        /// Stays null until EnsureDocDataInstance runs or CopyDataTo fills it from another facade.
        /// </summary>
        private DocumentData _docData;
        private DocumentVariableManager _variableManager;
        private VariableReaderWriter _variableReader;

        public bool DataDeserialized
        {
            get { return this._dataDeserialized; }
        }

        public DocumentData DocData
        {
            get
            {
                this.EnsureVariablesDeserialized();
                return this._docData;
            }
        }

        private const string PUBLISH_TYPE_VARIABLE_NAME = "PublishType";

        /// <summary>
        /// The value is stored as the enum's integer text, for example "2", and Enum.Parse accepts
        /// that numeric form. A missing variable reads back as an empty string, so it yields null
        /// rather than a parse error.
        /// </summary>
        public DocumentPublishType? GetPublishType()
        {
            string publishType = this.ReadVariable(PUBLISH_TYPE_VARIABLE_NAME);
            if (string.IsNullOrEmpty(publishType))
            {
                return null;
            }
            else
            {
                return (DocumentPublishType)Enum.Parse(typeof(DocumentPublishType), publishType);
            }
        }

        public void SetPublishType(DocumentPublishType publishType)
        {
            this.AddVariable(PUBLISH_TYPE_VARIABLE_NAME, ((int)publishType).ToString());
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DocVariableFacade(Microsoft.Office.Interop.Word.Document document)
        {
            ExceptionHelper.ThrowIfArgumentNull(document, "Document");

            this._document = document;
            // The manager and the facade share this reader, so values written through AddVariable
            // and data stored by the manager land in the same document's variables.
            this._variableReader = new VariableReaderWriter(document);
            this._variableManager = new DocumentVariableManager(_variableReader);
        }

        /// <summary>
        /// This is idempotent, so only the first call loads anything. It reads the stored data if
        /// the manager reports variables, and otherwise starts from an empty DocumentData.
        /// </summary>
        public void EnsureDocDataInstance()
        {
            if (this._dataDeserialized)
                return;

            if (this.VariablesExist())
                this.ReadExistingVariables();
            else
                this._docData = new DocumentData();

            this._dataDeserialized = true;
        }

        private void ReadExistingVariables()
        {
            try
            {
                _docData = _variableManager.GetDocumentData();
            }
            catch (Exception ex)
            {
                // A failure here is not passed to the caller; the data is rebuilt instead, so
                // callers always get a non-null DocumentData after this.
                Log.ClientLog.Error("Failed in retreiving document data, trying to metadata...", ex);
                fixVariables();
            }
        }

        /// <summary>
        /// Builds a fresh DocumentData by looking up every stored item guid on the server, one guid
        /// at a time. A failure for one guid is logged and that item is left out, so the result may
        /// hold fewer items than were stored.
        /// </summary>
        private void fixVariables()
        {
            DocumentData docData = new DocumentData();
            IDocumentVariable publishTypeVariable = null;

            foreach (string item_id in this._variableManager.GetStoredItemGuids())
            {                
                try
                {
                    Log.ClientLog.Debug("fixVariables - fixing item with guid " + item_id);
                    long userId = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                    Log.ClientLog.Debug("fixVariables - try and get item with guid " + item_id + " with user " + userId);
                    // The first lookup is made as the current user's own account.
                    CDocDataSet[] cDocs_Data = ClientProxy.Instance.EntityAPI.GetClientDocsEx(
                        userId,
                        new string[] { item_id },
                        null);

                    // Only when the own account returns nothing does it try each account this user
                    // is a delegate of, in list order, stopping at the first one that returns a
                    // record.
                    if (cDocs_Data.Length == 0 && ClientProxy.Instance.DelegateAgentAPI.DelegateOfList.Count > 0)
                    {
                        for (int i = 0; i < ClientProxy.Instance.DelegateAgentAPI.DelegateOfList.Count; i++)
                        {
                            userId = ClientProxy.Instance.DelegateAgentAPI.DelegateOfList.Keys[i];
                            Log.ClientLog.Debug("fixVariables - try and get item with guid " + item_id + " with user " + userId);
                            cDocs_Data = ClientProxy.Instance.EntityAPI.GetClientDocsEx(
                                userId,
                                new string[] { item_id },
                                null);
                            if (cDocs_Data.Length != 0)
                            {
                                Log.ClientLog.Debug("fixVariables - success in getting item " + item_id + " with user " + userId);
                                break;
                            }
                        }
                    }


                    DocumentItem item = new DocumentItem();
                    Log.ClientLog.Debug("fixVariables - created item entity");
                    // If every lookup came back empty, indexing the first element throws here, and
                    // the catch below logs it and skips this guid.
                    item.Datasource = cDocs_Data[0];
                    Log.ClientLog.Debug("fixVariables - got item's datasource");
                    // Unchanged marks the item as matching the server record it was just loaded
                    // from.
                    item.Status = DocumentItemStatus.Unchanged;
                    item.FormatPath = "NONE_FORMAT";
                    item.ItemGuid = cDocs_Data[0].PrimaryDoc.Reference;
                    Log.ClientLog.Debug("fixVariables - set item's guid " + item.ItemGuid);
                    item.ItemID = cDocs_Data[0].PrimaryDoc.DocID;
                    Log.ClientLog.Debug("fixVariables - set item's id " + item.ItemID);
                    item.ItemType = (DocTypeEnum)cDocs_Data[0].PrimaryDoc.DocType;
                    Log.ClientLog.Debug("fixVariables - set item's type " + item.ItemType);
                    docData.DocumentItems.Add(item);
                    Log.ClientLog.Debug("fixVariables - finished fixing item with guid " + item_id);
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("fixVariables - Failed fixing item with guid " + item_id, ex);
                }
            }
            // The rebuilt data carries UserID 0 and asks for item validation on save.
            docData.ValidateItemsOnSave  = true;
            docData.UserID = 0;

            _docData = docData;

            // Only an existing PublishType variable is reset to "0"; if there is none, no variable
            // is created.
            foreach (IDocumentVariable var in _variableReader.Variables)
            {
                if (var.Name == PUBLISH_TYPE_VARIABLE_NAME)
                {
                    Log.ClientLog.Debug("fixVariables - found variable PublishType");
                    publishTypeVariable = var;
                }
            }

            if(publishTypeVariable != null)
            {
                Log.ClientLog.Debug("fixVariables - Serializing publish type to attachment...");
                publishTypeVariable.Value = "0";                
            }
        }

        /// <summary>
        /// Reads a variable from the document.
        /// </summary>
        /// <param name="variableName">Variable name.</param>
        /// <returns>The variable value, or null if the variable wasn't found.</returns>
        public string ReadVariable(string variableName)
        {
            return this._variableReader.ReadVariable(variableName);
        }

        /// <summary>
        /// This throws before anything is written if the data has not been loaded.
        /// </summary>
        public void SerializeDocData()
        {
            this.EnsureVariablesDeserialized();
            this._variableManager.StoreDocumentData(this._docData);
        }

        /// <summary>
        /// Unlike SerializeDocData, this method and SerializeCommonData pass _docData without the
        /// load check, so they depend on EnsureDocDataInstance having run first.
        /// </summary>
        public int SerializeChangedItems()
        {
            return this._variableManager.StoreChangedItems(this._docData);
        }

        public bool SerializeItem(DocumentItem item)
        {
            return this._variableManager.StoreItem(item);
        }

        public void SerializeCommonData()
        {
            this._variableManager.StoreCommonData(this._docData);
        }

        /// <summary>
        /// Adds a variable to the document. If one exists with the given name, its value will be set.
        /// </summary>
        /// <param name="variableName">Variable name.</param>
        /// <param name="variableValue">Variable value.</param>
        public void AddVariable(string variableName, string variableValue)
        {
            this._variableReader.AddVariable(variableName, variableValue);
        }

        /// <summary>
        /// Deletes from the document all variables we use.
        /// </summary>
        public void Delete()
        {
            this._variableManager.ClearDocumentData();
        }

        public bool DeleteItem(DocumentItem item)
        {
            return this._variableManager.ClearItem(item.ItemGuid);
        }

        /// <summary>
        /// Determines wether document data exists.
        /// </summary>
        /// <returns>Whether document data exists.</returns>
        public bool VariablesExist()
        {
            return this._variableManager.VariablesExist();
        }

        /// <summary>
        /// The cast means otherFacade must be a DocVariableFacade; any other IDocVariableFacade
        /// implementation throws InvalidCastException.
        /// </summary>
        public void CopyDataTo(IDocVariableFacade otherFacade)
        {
            DocVariableFacade facade = (DocVariableFacade)otherFacade;

            // The flag is copied before the loop because the loop reaches the target's list
            // through facade.DocData, which throws unless the target's flag is set.
            facade._dataDeserialized = this._dataDeserialized;

            // Link and UserID are copied, and each item is cloned into a new list, so later item
            // edits on one facade do not show up in the other.
            facade._docData = new DocumentData();
            facade._docData.Link = this._docData.Link;
            facade._docData.UserID = this._docData.UserID;
            facade._docData.DocumentItems = new List<DocumentItem>();
            foreach (DocumentItem item in this._docData.DocumentItems)
            {
                facade.DocData.DocumentItems.Add((DocumentItem)item.Clone());
            }

            // The publish type lives in a document variable rather than in DocumentData, so it is
            // copied separately by writing it into the target's own document.
            DocumentPublishType? publishType = this.GetPublishType();
            if (publishType != null)
            {
                facade.SetPublishType((DocumentPublishType)publishType);
            }
        }

        private void EnsureVariablesDeserialized()
        {
            if (!this.DataDeserialized)
                throw new InvalidOperationException("Metadata properties cannot be accessed before metadata has been loaded.");
        }

        public List<string> GetStoredItemGuids()
        {
            return _variableManager.GetStoredItemGuids();
        }
    }
}
