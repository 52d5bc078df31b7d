/*
 * Wraps the variables of one Word document and reads, adds or updates them by name. The document's
 * Variables collection is fetched again on each use, with up to 10 attempts spaced 200 ms apart,
 * and a missing or unreadable variable reads as an empty string.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Meeting;
using Microsoft.Office.Interop.Word;
using SelraNia.Common.Logging;
using System.Threading;

namespace SelraNia.Document.Office.Word.V2007.Variables
{
	/// <summary>
	/// Class that serves as a wrapper for Word's variable object.
    /// Created so that data enumeration would not be needed by other classes.
	/// </summary>
    public partial class VariableReaderWriter : IVariableReaderWriter
    {
        private Microsoft.Office.Interop.Word.Document m_document;

        /// <summary>
        /// Enumeration is lazy: the collection is fetched when iteration starts, and each Word
        /// variable is wrapped in a new DocumentVariable as it is reached.
        /// </summary>
        public IEnumerable<IDocumentVariable> Variables
        {
            get
            {
                foreach (Microsoft.Office.Interop.Word.Variable var in GetVariablesWithRetry())
                {
                    yield return new DocumentVariable(var);
                }
            }
        }

        private Microsoft.Office.Interop.Word.Variables GetVariablesWithRetry()
        {
            return GetVariablesWithRetry(m_document);
        }

        /// <summary>
        /// Each failure on attempts 1 through 9 is logged and followed by a 200 ms sleep, about 1.8
        /// s of waiting in all. After the tenth failure, the method throws with the last exception
        /// as the inner exception.
        /// </summary>
        public static Microsoft.Office.Interop.Word.Variables GetVariablesWithRetry(Microsoft.Office.Interop.Word.Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            Exception exception = null;
            const int retries = 10;
            for (int attempt = 1; attempt <= retries; attempt++)
            {
                try
                {
                    return document.Variables;
                }
                catch (Exception ex)
                {
                    exception = ex;
                    if (attempt < retries)
                    {
                        Log.GetLog().Warn("Error accessing 'Document.Variables' property (attempt " + attempt + ") " + ex.Message);

                        Thread.Sleep(200);
                    }
                }
            }

            throw new Exception(string.Format("Failed to get the 'Document.Variables' property after {0} attempts.", retries), exception);
        }

        public VariableReaderWriter(Microsoft.Office.Interop.Word.Document document)
        {
            this.m_document = document;
        }

        #region IVariableReaderWriter Members

        /// <summary>
        /// Any exception while setting an existing variable, including one that is not found, falls
        /// through to adding a new variable with the same name.
        /// </summary>
        public void AddVariable(string name, string value)
        {
            try
            {
                GetVariable(name).Value = value;
            }
            catch
            {
                object val = value;
                GetVariablesWithRetry().Add(name, ref val);
            }
        }

        /// <summary>
        /// Any exception yields String.Empty, so a missing variable and an empty one look the same
        /// to callers.
        /// </summary>
        public string ReadVariable(string id)
        {
            try
            {
                return GetVariable(id).Value;
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// A variable that exists but holds an empty string counts as absent here.
        /// </summary>
        public bool VariableExists(string name)
        {
            return !String.IsNullOrEmpty(ReadVariable(name));
        }

        #endregion
    }
}
