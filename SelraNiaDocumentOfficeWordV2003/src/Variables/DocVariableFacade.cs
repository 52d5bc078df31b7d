/*
 * Manages SelraNia metadata stored as Word document variables. A VariableReaderWriter handles raw
 * name/value access, and a DocumentVariableManager converts DocumentData to and from those
 * variables. EnsureDocDataInstance must run before DocData or SerializeDocData, which otherwise
 * throw InvalidOperationException. Loading happens once: existing variables are read, or an empty
 * DocumentData is created when none exist, and later calls return immediately. The publish type is
 * kept apart from DocumentData, as one raw variable holding the enum's integer value.
 */
using System;
using System.Collections.Generic;

using WordApp = Microsoft.Office.Interop.Word;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Common.Meeting;
using SelraNia.Common;
using SelraNia.Common.Meeting.DocumentVariables;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Document.Office.Word.V2003.Variables
{
    public class DocVariableFacade : IDocVariableFacade
    {
        WordApp.Document _document;
        /// <summary>
        /// Set to true only by EnsureDocDataInstance, or copied by CopyDataTo. The DocData getter
        /// and SerializeDocData check it.
        /// </summary>
        private bool _dataDeserialized = false;

        private DocumentData _docData;
        private DocumentVariableManager _variableManager;

        private VariableReaderWriter _variableReader;


        public bool DataDeserialized
        {
            get
            {
                return _dataDeserialized;
            }
        }


        public DocumentData DocData
        {
            get
            {
                EnsureVariablesDeserialized();
                return _docData;
            }

        }

        public DocVariableFacade(WordApp.Document document)
        {
            ExceptionHelper.ThrowIfArgumentNull(document, "Document");
            this._document = document;
            _variableReader = new VariableReaderWriter(document);
            _variableManager = new DocumentVariableManager(_variableReader);
        }

        public void EnsureDocDataInstance()
        {
            if (this._dataDeserialized)
            {
                return;
            }
            if (this.VariablesExist())
            {
                this.ReadExistingVariables();
            }
            else
            {
                _docData = new DocumentData();
            }
            // Set after either branch, so a document without variables is also treated as loaded.
            // It is not set if reading throws.
            this._dataDeserialized = true;
        }

        private void ReadExistingVariables()
        {
            _docData = _variableManager.GetDocumentData();
        }

        public string ReadVariable(string variableName)
        {
            return _variableReader.ReadVariable(variableName);
        }

        public void SerializeDocData()
        {
            EnsureVariablesDeserialized();
            _variableManager.StoreDocumentData(_docData);
        }

        public int SerializeChangedItems()
        {
            // These methods pass _docData without the loaded check, so they rely on
            // EnsureDocDataInstance having run already.
            return _variableManager.StoreChangedItems(_docData);
        }


        public bool SerializeItem(DocumentItem item)
        {
            return _variableManager.StoreItem(item);
        }

        public void SerializeCommonData()
        {
            _variableManager.StoreCommonData(_docData);
        }

        public void AddVariable(string variableName, string variableValue)
        {
            _variableReader.AddVariable(variableName, variableValue);
        }

        public void Delete()
        {
            _variableManager.ClearDocumentData();
        }

        public bool DeleteItem(DocumentItem item)
        {
            return _variableManager.ClearItem(item.ItemGuid);
        }

        public bool VariablesExist()
        {
            return _variableManager.VariablesExist();
        }

        /// <summary>
        /// The target must be a DocVariableFacade. Link and UserID are copied, each item is cloned,
        /// and the publish type is written straight into the target document's variables. This
        /// facade's _docData must already be loaded.
        /// </summary>
        public void CopyDataTo(IDocVariableFacade otherFacade)
        {
            DocVariableFacade documentFacade = (DocVariableFacade)otherFacade;
            documentFacade._dataDeserialized = this._dataDeserialized;
            documentFacade._docData = new DocumentData();
            documentFacade._docData.Link = this._docData.Link;
            documentFacade._docData.UserID = this._docData.UserID;

            documentFacade._docData.DocumentItems = new List<DocumentItem>();
            foreach (DocumentItem item in _docData.DocumentItems)
            {
                // The target's DocData getter passes its check only because the loaded flag was
                // copied to the target first.
                documentFacade.DocData.DocumentItems.Add((DocumentItem)item.Clone());
            }

            DocumentPublishType? publishType = this.GetPublishType();
            if (publishType.HasValue)
            {
                documentFacade.SetPublishType(publishType.Value);
            }
        }

        private void EnsureVariablesDeserialized()
        {
            if (!DataDeserialized)
            {
                throw new InvalidOperationException("Metadata properties cannot be accessed before metadata has been loaded.");
            }
        }

        const string PUBLISH_TYPE_VARIABLE_NAME = "PublishType";
        public DocumentPublishType? GetPublishType()
        {
            string publishType = this.ReadVariable(PUBLISH_TYPE_VARIABLE_NAME);
            if (String.IsNullOrEmpty(publishType)) return null;
            // Enum.Parse accepts the numeric text written by SetPublishType, so "2" becomes the
            // member with value 2. A missing variable reads as empty and gives null.
            return (DocumentPublishType)Enum.Parse(typeof(DocumentPublishType), publishType);

        }
        
        public void SetPublishType(DocumentPublishType publishType)
        {
            // Stores the integer value as text (for example 2 becomes "2"), the form that
            // GetPublishType parses back.
            AddVariable(PUBLISH_TYPE_VARIABLE_NAME, ((int)publishType).ToString()); 
        }

        public List<string> GetStoredItemGuids()
        {
            return _variableManager.GetStoredItemGuids();
        }
    }
}
