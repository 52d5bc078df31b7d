/*
 * Stores meeting data as named variables inside a hosted document, reached only through the
 * IVariableReaderWriter given at construction. Derived serializers supply the three name prefixes
 * and say whether items are stored separately. That choice decides which variables count as data
 * variables, and VariablesExist, ClearAllMetaData and ClearCommonData all rely on that same test.
 * Serializing and clearing items is left abstract, while the base class supplies the size limit
 * and the raw buffer size that fits within it once Base64-encoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Meeting.DocumentVariables
{
    internal abstract class BaseVariableSerializer
    {

        #region Fields
        
        /// <summary>
        /// 255 * 256 = 65280 is the max size of variables we can keep in the
        /// hosting environment inside a document.
        /// </summary>
        public const int VARIABLE_MAX_SIZE = 65280;

        /// <summary>
        /// Set once by the constructor, which throws on null, so members and derived classes use it
        /// without null checks.
        /// </summary>
        protected readonly IVariableReaderWriter _variableReaderWriter;

        #endregion

        #region Properties

        public abstract string MetaDataVariableNamePrefix { get; }
        public abstract string ItemVariableNamePrefix { get; }
        public abstract string CommonDataVariableName { get; }
      

        #endregion

        #region Methods
        protected BaseVariableSerializer(IVariableReaderWriter variableReaderWriter)
        {
            if (variableReaderWriter == null)
            {
                throw new ArgumentNullException("variableReaderWriter");
            }
            _variableReaderWriter = variableReaderWriter;
        }

        /// <summary>
        /// Determines if there are variables that indicate they were created
        /// by <see cref="MeetingData"/> instance.
        /// </summary>
        /// <returns>true if yes, false if no</returns>
        public bool VariablesExist()
        {
            foreach (IDocumentVariable var in _variableReaderWriter.Variables)
            {
                if (IsDataVariable(var))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsDataVariable(IDocumentVariable var)
        {
            // With separate item storage only item and common-data names count and the meta-data
            // prefix is ignored; otherwise only the meta-data prefix counts.
            if (SupportsSeperateItemSerialization)
            {
                return IsDocumentItemVariable(var) || IsCommonDataVariable(var);
            }

            return IsDocumentDataVariable(var);
        }
        public abstract bool SupportsSeperateItemSerialization { get; }

        public bool IsDocumentDataVariable(IDocumentVariable var)
        {
            return MatchVariableName(var, MetaDataVariableNamePrefix);
        }

        public bool IsCommonDataVariable(IDocumentVariable var)
        {
            return MatchVariableName(var, CommonDataVariableName);
        }

        public bool IsDocumentItemVariable(IDocumentVariable var)
        {
            return MatchVariableName(var, ItemVariableNamePrefix);
        }

        protected bool MatchVariableName(IDocumentVariable var, string prefix)
        {
            // Names match by their start only, so the common-data name also matches any longer
            // name that begins with it.
            if (var.Name.StartsWith(prefix))
            {
                return true;
            }

            return false;
        }

        public void ClearAllMetaData()
        {
            foreach (IDocumentVariable var in _variableReaderWriter.Variables)
            {
                // Uses IsDataVariable, so which variables get deleted depends on
                // SupportsSeperateItemSerialization, just as in VariablesExist.
                if (IsDataVariable(var))
                {
                    var.Delete();
                }
            }
        }

        public abstract void SerializeDocumentData(DocumentData data);
        public abstract DocumentData DeserializeDocumentData();

        public abstract void SerializeItem(DocumentItem item);
        public abstract DocumentItem DeserializeItem(string guid);

        public abstract void SerializeCommonData(DocumentData data);
        public abstract DocumentData DeserializeCommonData();
        /// <summary>
        /// Removes all data saved from the doc about the common meeting data.
        /// </summary>
        public void ClearCommonData()
        {
            if (SupportsSeperateItemSerialization)
            {
                foreach (IDocumentVariable var in _variableReaderWriter.Variables)
                {
                    if (IsCommonDataVariable(var))
                    {
                        var.Delete();
                        // Stops after the first match, so each call deletes at most one
                        // common-data variable; without separate item storage it deletes nothing.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Removes all data about the given session's item.
        /// </summary>
        /// <param name="guid">The item guid.</param>
        /// <returns>true if found, false if not</returns>
        public abstract bool ClearItem(string guid);

        /// <summary>
        /// Gets a list of all stored datasources.
        /// </summary>
        /// <returns></returns>
        public abstract List<string> GetStoredItems();
        /// <summary>
        /// Three raw bytes become four Base64 characters, so 0.75 of the limit is the largest raw
        /// buffer that still fits: 65280 × 0.75 = 48960 bytes, which encode to exactly 48960 / 3 ×
        /// 4 = 65280 characters.
        /// </summary>
        protected int GetBase64ConversionBufferSize()
        {
            double size = Convert.ToDouble(VARIABLE_MAX_SIZE) * 0.75;
            size = Math.Floor(size);

            return Convert.ToInt32(size);
        }
        #endregion Methods
    }
}
