#region

using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;

#endregion

namespace SelraNia.Client.Common.Document
{
    /// <summary>
    /// Bundles the settings for copying fields from parent documents: which parents to use, which
    /// references, a message for the end and how to merge.
    /// </summary>
    public class FieldsFromDocParentEntity
    {
        #region Fields

        /// <summary>
        /// A collection of parent indexes to use this class with. 
        /// </summary>
        public List<int> DocIndexes { get; set; }

        /// <summary>
        /// A collection of unique reference strings to use this class with. 
        /// </summary>
        public List<string> References { get; set; }

        /// <summary>
        ///  A message to display to the user after the copy operations are complete.
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// Takes two document datasets and returns the merged result.
        /// </summary>
        public Func<CDocDataSet, CDocDataSet, CDocDataSet> UpdateFunc { get; set; }

        #endregion
    }
}
