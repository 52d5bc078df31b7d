/*
 * Query field for lookup values: it offers In, HasNoValues and HasAnyValue, and it is a collection
 * of possible values keyed by label. Entries with the same label are merged into one, and their
 * IDs are kept as a single comma-delimited string. So one label can stand for several IDs, and the
 * lookups go both ways: GetIDs goes from label to IDs and GetLabel from ID to label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelraNia.Common.Utilities;
using SelraNia.Shared.Resources;


namespace SelraNia.Common.QueryBuilder.Customized
{
    /// <summary>
    /// Represents a Lookup field
    /// </summary>
    [Serializable]
    public class QueryLookupField : QueryField, ICollection<QueryLookupField.LookupValue>
    {
        [Serializable]
        public class LookupValue
        {
            public string ID { get; set; }

            public string Label { get; set; }

            public string ParentID { get; set; }

            public LookupValue() { }

            public LookupValue(string id, string label)
            {
                ID = id;
                Label = label;
            }
        }

        /// <summary>
        /// Separator for the combined ID string of one label. GetIDs splits on it.
        /// </summary>
        public const string IDS_DELIMITER = ",";

        /// <summary>
        /// Keyed by Label, not by ID, so two values with the same label always share one entry.
        /// </summary>
        private Dictionary<string, LookupValue> PossibleValues { get; set; }

        /// <summary>
        /// Creates an instance of the QueryLookupField class.
        /// </summary>
        public QueryLookupField(QueryFieldOptions queryFieldOptions)
            : base(new QueryFieldOptions()
            {
                ID = queryFieldOptions.ID ?? queryFieldOptions.Label,
                Label = queryFieldOptions.Label,
                DataType = queryFieldOptions.DataType == FieldDataType.MultiLookup ? FieldDataType.MultiLookup : FieldDataType.Lookup,
                QueryEntryType = queryFieldOptions.QueryEntryType,
                IsCustomField = queryFieldOptions.IsCustomField,
                Operators = queryFieldOptions.Operators
            })
        {
            // Creates the dictionary. Without this call PossibleValues would be null and every
            // collection member would throw.
            Clear();
            AddAllOperators();
        }

        private void AddAllOperators()
        {
            AddOperator(new QueryOperatorIn());
            AddOperator(new QueryOperator("HasNoValues", QueryBuilderStrings.OperatorHasNoValue, OperatorType.RelativeTo));
            AddOperator(new QueryOperator("HasAnyValue", QueryBuilderStrings.OperatorHasAnyValue, OperatorType.RelativeTo));
        }

        #region ICollection<LookupValue> Members

        public IEnumerator<LookupValue> GetEnumerator()
        {
            return PossibleValues.Values.GetEnumerator();
        }

        public void Add(LookupValue item)
        {
            // The first value stored for a label is kept by reference. Later values with that
            // label are not stored, but their IDs are merged into it, which changes the ID of the
            // first caller's object.
            if (!PossibleValues.ContainsKey(item.Label))
            {
                PossibleValues.Add(item.Label, item);
            }
            else
            {
                var lv = PossibleValues[item.Label];
                // The merged ID comes from StringHelper.ConcateArray of the new and existing IDs
                // with the comma delimiter.
                lv.ID = StringHelper.ConcateArray(item.ID, lv.ID, IDS_DELIMITER);
            }
        }

        public void Clear()
        {
            PossibleValues = new Dictionary<string, LookupValue>();
        }

        public bool Contains(LookupValue item)
        {
            // Compares labels only, so a value with a known label counts as contained even when
            // its ID is different.
            return PossibleValues.ContainsKey(item.Label);
        }

        public void CopyTo(LookupValue[] array, int arrayIndex)
        {
            PossibleValues.Values.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return PossibleValues.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(LookupValue item)
        {
            if (!Contains(item))
            {
                return false;
            }
            var lv = PossibleValues[item.Label];
            // Removes only this item's ID from the label's ID string. The label entry is dropped
            // only when no IDs are left.
            lv.ID = StringHelper.RemoveFromArray(lv.ID, item.ID, IDS_DELIMITER);

            if (string.IsNullOrEmpty(lv.ID))
            {
                PossibleValues.Remove(item.Label);
            }

            // Returns true whenever the label existed, whether or not the item's ID was actually
            // in its ID string.
            return true;
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return PossibleValues.Values.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Copies the values into a new array, so changing the array does not change the
        /// collection.
        /// </summary>
        public LookupValue[] ToArray()
        {
            var array = new LookupValue[PossibleValues.Count];
            PossibleValues.Values.CopyTo(array, 0);
            return array;
        }

        public IList<string> GetIDs(string label)
        {
            // An unknown label gives an empty list instead of an error.
            if (!PossibleValues.ContainsKey(label))
            {
                return new List<string>();
            }
            var list = new List<string>();
            // Empty pieces are dropped, so a stray or doubled comma does not produce blank IDs.
            list.AddRange(PossibleValues[label].ID.Split(new[] { IDS_DELIMITER }, StringSplitOptions.RemoveEmptyEntries));
            return list;
        }

        public string GetLabel(string id)
        {
            foreach (var lv in PossibleValues.Values)
            {
                // Linear scan: returns the label of the first entry whose ID string contains this
                // ID, or null when none does.
                if (StringHelper.ArrayContains(lv.ID, id, IDS_DELIMITER))
                {
                    return lv.Label;
                }
            }
            return null;
        }

        /// <summary>
        /// Adding each value in turn applies the same label-merging rules as Add.
        /// </summary>
        public void AddRange(IEnumerable<LookupValue> lookupValues)
        {
            foreach (var lv in lookupValues)
            {
                Add(lv);
            }
        }
    }
}
