/*
 * Routes each template field row to the factory for its data type and returns the resulting query
 * field flagged as custom. The static CreateQueryField goes through one shared instance. The row's
 * integer DataType is cast to FieldDataTypeEnum and mapped by the nested SelraNiaTypeToWebType to
 * a FieldDataType, and that value picks the registered ITypedQueryFieldFactory. Both lookup tables
 * are filled in constructors and only read afterwards.
 */
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.QueryBuilder.Factory
{
    public class QueryFieldFactory
    {
        /// <summary>
        /// Holds one factory per FieldDataType. Registering a second factory for the same type
        /// makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<FieldDataType, ITypedQueryFieldFactory> _repository;

        #region Singleton
        private static QueryFieldFactory _instance = new QueryFieldFactory();

        public static QueryField CreateQueryField(CTemplateDataset.FieldsRow fieldRow)
        {
            return _instance.InnerCreateQueryField(fieldRow);
        }

        public QueryFieldFactory()
        {
            _repository = new Dictionary<FieldDataType, ITypedQueryFieldFactory>();
            AddAllFactories();
        }
        #endregion

        /// <summary>
        /// Example: a DATE row with FieldID 7 maps to Date and gets a QueryDateField with ID "7";
        /// once IsCustomField is set, its ID reads "customField7". A type with no mapping or no
        /// factory throws KeyNotFoundException.
        /// </summary>
        private QueryField InnerCreateQueryField(CTemplateDataset.FieldsRow fieldRow)
        {
            FieldDataType fieldDataType = SelraNiaTypeToWebType.MapType((FieldDataTypeEnum)fieldRow.DataType);

            ITypedQueryFieldFactory queryFieldFactory = _repository[fieldDataType];
            QueryField queryField = queryFieldFactory.CreateField(fieldRow);
            // Set after creation for every factory, so each returned field reports its ID in the
            // customField form.
            queryField.IsCustomField = true;
            return queryField;
        }

        private void AddAllFactories()
        {
            AddFactory(new BooleanQueryFieldFactory());
            AddFactory(new NumberQueryFieldFactory());
            AddFactory(new TextQueryFieldFactory());
            AddFactory(new DateQueryFieldFactory());
            AddFactory(new LookupQueryFieldFactory());
            AddFactory(new UserQueryFieldFactory());

        }

        private void AddFactory(ITypedQueryFieldFactory queryFieldFactory)
        {
            _repository.Add(queryFieldFactory.DataType, queryFieldFactory);
        }

        public class SelraNiaTypeToWebType
        {
            private static SelraNiaTypeToWebType _instance = new SelraNiaTypeToWebType();
            private Dictionary<FieldDataTypeEnum, FieldDataType> _mappings;

            public static FieldDataType MapType(FieldDataTypeEnum selraNiaType)
            {
                return _instance.InnerMapType(selraNiaType);
            }

            public SelraNiaTypeToWebType()
            {
                _mappings = new Dictionary<FieldDataTypeEnum, FieldDataType>();
                AddAllTypes();
            }

            public FieldDataType InnerMapType(FieldDataTypeEnum selraNiaType)
            {
                return _mappings[selraNiaType];
            }

            /// <summary>
            /// MULTILOOKUP is mapped to Lookup, so multi-lookup rows are built by
            /// LookupQueryFieldFactory as ordinary QueryLookupField instances.
            /// </summary>
            private void AddAllTypes()
            {
                _mappings.Add(FieldDataTypeEnum.BOOL, FieldDataType.Bool);
                _mappings.Add(FieldDataTypeEnum.DATE, FieldDataType.Date);
                _mappings.Add(FieldDataTypeEnum.FLOAT, FieldDataType.Number);
                _mappings.Add(FieldDataTypeEnum.LOOKUP, FieldDataType.Lookup);
                _mappings.Add(FieldDataTypeEnum.MULTILOOKUP, FieldDataType.Lookup);
                _mappings.Add(FieldDataTypeEnum.TEXT, FieldDataType.Text);
                _mappings.Add(FieldDataTypeEnum.USER, FieldDataType.UserPicker);
            }
        } 
    }
}
