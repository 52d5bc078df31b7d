/*
 * Represents a searchable field with its data type and its operators keyed by operator ID.
 * Custom-field status, data type and operators are read through the QueryFieldOptions object
 * passed to the constructor. The field keeps that object rather than copying it, so later changes
 * to it show through.
 */
using System.Collections.Generic;

using SelraNia.Common.MenuBuilder;

namespace SelraNia.Common.QueryBuilder
{
    [System.Serializable]
    public class QueryField : QueryEntry, IMenuItem
    {
        public const string CUSTOM_FIELD_ID_TEMPLATE = "customField{0}";
        private QueryFieldOptions _queryFieldOptions;

        public bool IsCustomField
        {
            get { return _queryFieldOptions.IsCustomField; }
            set { _queryFieldOptions.IsCustomField = value; }
        }

        public string CustomFieldID
        {
            get
            {
                if (!IsCustomField)
                {
                    return null;
                }
                return base.ID;
            }
        }

        /// <summary>
        /// For custom fields the stored ID is wrapped by CUSTOM_FIELD_ID_TEMPLATE: a stored "42"
        /// reads as "customField42", while CustomFieldID returns "42". Containers key entries by
        /// ID, so set IsCustomField before adding the field to one.
        /// </summary>
        public override string ID
        {
            get
            {
                if (!IsCustomField)
                {
                    return base.ID;
                }
                return string.Format(CUSTOM_FIELD_ID_TEMPLATE, base.ID);
            }
            protected set
            {
                base.ID = value;
            }
        }

        public FieldDataType DataType
        {
            get { return _queryFieldOptions.DataType; }
        }

        public string ParentFieldID { get; set; }

        public Dictionary<string,QueryOperator> Operators
        {
            get { return _queryFieldOptions.Operators; }
        }

        #region Constructors and Destructors
        /// <summary>
        /// ID falls back to Label when null. A missing operator dictionary is created on the shared
        /// options object itself.
        /// </summary>
        public QueryField(QueryFieldOptions queryFieldOptions)
            : base(queryFieldOptions.ID ?? queryFieldOptions.Label, queryFieldOptions.Label, QueryEntryType.Field)
        {
            _queryFieldOptions = queryFieldOptions;
            if (Operators == null)
            {
                _queryFieldOptions.Operators = new Dictionary<string,QueryOperator>();
            }
        }
        #endregion
        /// <summary>
        /// An operator whose ID is already present is ignored, so the first operator added for an
        /// ID wins.
        /// </summary>
        public void AddOperator(QueryOperator queryOperator)
        {
            if (!Operators.ContainsKey(queryOperator.ID))
            {
                Operators.Add(queryOperator.ID,queryOperator);
            }
        }

        [System.Serializable]
        public class QueryFieldOptions
        {
            // properties
            public bool IsCustomField { get; set; }
            public string ID { get; set; }
            public string Label { get; set; }
            public QueryEntryType QueryEntryType { get; set; }
            public FieldDataType DataType { get; set; }
            public Dictionary<string, QueryOperator> Operators { get; set; }

            /// <summary>
            /// Only Label is checked. A null ID is acceptable because the constructor substitutes
            /// the label.
            /// </summary>
            public void Validate()
            {
                if (this.Label == null)
                {
                    throw new System.ArgumentNullException("Label");
                }
            }

        }
    }
}
