using ModelMediators = SelraNia.Common.ClientDataSets.CSearchCriteriasDataSet;

namespace SelraNia.Common.Search.CriteriaInformation
{
    using SelraNia.Common.Search.OperatorInformation;
    using SelraNia.Common.Types;

    /// <summary>
    /// Criteria contract used by search; each instance pairs a criteria row and its value row from
    /// the client search dataset.
    /// </summary>
    public interface ICriteriaInformation
    {
        IOperatorInformation OperatorInformation { get; }
        /// <summary>
        /// Typed row from CSearchCriteriasDataSet; edits to it go through the dataset, so callers
        /// share the same row.
        /// </summary>
        ModelMediators.CriteriasRow CriteriaRow { get; }
        ModelMediators.ValuesRow ValueRow { get; }

        FieldDataTypeEnum FieldDataType { get; }

        /// <summary>
        /// The Primary key of the criteria search
        /// </summary>
        int CriteriaID { get; }
        /// <summary>
        /// Id of the Parameter Entity Type
        /// </summary>
        string CriteriaField { get; set; }
        /// <summary>
        /// This Value will be loaded in Crit Value of Fail Run Time crit
        /// and will be a constant
        /// </summary>
        string CriteriaValue { get; set; }

        /// <summary>
        /// When true, CustomFieldID identifies the field; when false, CriteriaField does.
        /// </summary>
        bool IsCustomField { get; set; }


        long CustomFieldID { get; set; }
        FieldDescription Description { get; }

        /// <summary>
        /// Builds a new criteria bound to the given rows; the rows passed decide where the copy's
        /// data lives.
        /// </summary>
        ICriteriaInformation Clone(ModelMediators.CriteriasRow criRow, ModelMediators.ValuesRow valRow);
        /// <summary>
        /// Copies this criteria's settings onto targetInfo, which keeps its own rows.
        /// </summary>
        void Clone(ICriteriaInformation targetInfo);

        /// <summary>
        /// Deletes the current criteria from database
        /// </summary>
        void Delete();

    }
}
