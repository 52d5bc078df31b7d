/*
 * Reads and writes Word document variables by name. Every fetch of the Variables collection goes
 * through GetVariablesWithRetry. AddVariable updates the variable if lookup succeeds and adds it
 * otherwise. ReadVariable turns any lookup failure into an empty string, so VariableExists reports
 * false for both a missing variable and one whose value is empty.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SelraNia.Common.Meeting;
using WordApp = Microsoft.Office.Interop.Word;
using SelraNia.Common.Logging;

namespace SelraNia.Document.Office.Word.V2003.Variables
{
    public partial class VariableReaderWriter : IVariableReaderWriter
    {
        private WordApp.Document m_document;

        public IEnumerable<IDocumentVariable> Variables
        {
            get
            {
                // The body runs lazily through yield, so the collection is fetched when
                // enumeration starts, not when the property is read.
                foreach (WordApp.Variable variable in this.GetVariablesWithRetry())
                {
                    yield return new DocumentVariable(variable);
                }
            }
        }

        private WordApp.Variables GetVariablesWithRetry()
        {
            return GetVariablesWithRetry(m_document);
        }

        /// <summary>
        /// getting the Variable enumeration raises a random exception once in a while
        /// retry to get the enumeraion until we get it.
        /// </summary>
        /// <remarks>
        /// Because it is a COM exception thrown by MS Word,
        /// we can't tell its real type.
        /// See the KB portion of 
        /// http://support.microsoft.com/kb/306022
        /// </remarks>
        /// 
        public static WordApp.Variables GetVariablesWithRetry(WordApp.Document document)
        {
            if (document == null) throw new ArgumentNullException("document");

            Exception exception = null;
            const int GET_VARIABLES_MAX_RETRY_COUNT = 10;

            // Up to ten attempts, with a 200 ms sleep after each failure except the last. The
            // worst case sleeps 9 × 200 = 1800 ms before giving up.
            for (int retryCount = 1; retryCount <= GET_VARIABLES_MAX_RETRY_COUNT; retryCount++)
            {
                try
                {
                    return document.Variables;
                }
                catch (System.Exception ex)
                {
                    exception = ex;

                    if (retryCount < GET_VARIABLES_MAX_RETRY_COUNT)
                    {
                        Log.GetLog().Warn("Error accessing 'Document.Variables' property (attempt " + retryCount + ") " + ex.Message);
                        Thread.Sleep(200);
                    }
                }
            }

            // Reached only after all attempts fail. The last caught exception becomes the inner
            // exception.
            throw new Exception(string.Format("Failed to get the 'Document.Variables' property after {0} attempts.",
                GET_VARIABLES_MAX_RETRY_COUNT),
                exception);

        }

        public VariableReaderWriter(WordApp.Document document)
        {
            m_document = document;
        }

        #region IVariableReaderWriter Members

        public void AddVariable(string name, string value)
        {
            try
            {
                // Any exception, whether from the lookup or from setting Value, falls through to
                // adding a new variable.
                var variable = GetVariable(name);
                variable.Value = value;
            }
            catch
            {
                Object ovalue = value;

                // The value is boxed because Variables.Add takes it by ref.
                this.GetVariablesWithRetry().Add(name, ref ovalue);
            }
        }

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

        public bool VariableExists(string name)
        {
            return !String.IsNullOrEmpty(ReadVariable(name));
        }

        #endregion
    }
}
