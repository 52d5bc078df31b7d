using System;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Search.OperatorInformation;

namespace SelraNia.Common.Search.CriteriaInformation
{
    /// <summary>
    /// Provides common implementation for all the Criteria info classes (eg. NumericCriteriaInformation, StringCriteriaInformation)
    /// </summary>
    public abstract class BaseCriteriaInformation : ICriteriaInformation
    {
        /// <summary>
        /// Marker value for an id that has not been set.
        /// </summary>
        public const long Invalid = -1;

        #region Members

        /// <summary>
        /// Assigned by each subclass constructor; it is null while the base constructor runs.
        /// </summary>
        protected IOperatorInformation m_opInfo;
        protected ClientDataSets.CSearchCriteriasDataSet.CriteriasRow m_CriteriaRow;
        protected ClientDataSets.CSearchCriteriasDataSet.ValuesRow m_ValueRow;
        #endregion

        #region Abstract Methods

        public abstract ICriteriaInformation Clone(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criRow, ClientDataSets.CSearchCriteriasDataSet.ValuesRow valRow);
        public abstract void Clone(ICriteriaInformation targetInfo);

        #endregion

        #region Properties

        /// <summary>
        /// Gets the criteria operator
        /// </summary>
        public IOperatorInformation OperatorInformation
        {
            get { return m_opInfo; }
        }

        /// <summary>
        /// Gets the criteria row that stores criteria meta data
        /// </summary>
        public ClientDataSets.CSearchCriteriasDataSet.CriteriasRow CriteriaRow
        {
            get { return m_CriteriaRow; }
        }

        /// <summary>
        /// Gets the value row that stores criteria values
        /// </summary>
        public ClientDataSets.CSearchCriteriasDataSet.ValuesRow ValueRow
        {
            get { return m_ValueRow; }
        }

        public FieldDataTypeEnum FieldDataType
        {
            // Parses as long and casts to the enum; text that is not numeric throws.
            get { return (FieldDataTypeEnum)long.Parse(CriteriaRow.FieldType); }
            protected set { CriteriaRow.FieldType = ((int)value).ToString(); }
        }

        /// <summary>
        /// Gets the criteria id of the criteria
        /// </summary>
        public int CriteriaID
        {
            get { return CriteriaRow.ID; }
        }

        /// <summary>
        /// Gets or sets the criteria field
        /// </summary>
        public string CriteriaField
        {
            get { return CriteriaRow.Field; }
            set { CriteriaRow.Field = value; }
        }

        /// <summary>
        /// Gets or sets the criteria value
        /// </summary>
        public string CriteriaValue
        {
            get { return ValueRow.Value; }
            set { ValueRow.Value = value; }
        }

        /// <summary>
        /// Gets or sets whether the field is a custom field or standard field
        /// </summary>       
        public bool IsCustomField
        {
            get { return CriteriaRow.IsCustomField; }
            set { CriteriaRow.IsCustomField = value; }
        }

        /// <summary>
        /// Gets or sets the custom field id of the field, if this a custom field
        /// </summary>
        public long CustomFieldID
        {
            get { return CriteriaRow.CustomFieldID; }
            set { CriteriaRow.CustomFieldID = value; }
        }

        /// <summary>
        /// Builds a new object on each read; throws if the stored operator has no display name.
        /// </summary>
        public FieldDescription Description
        {
            get
            {
                var fd = new FieldDescription();

                fd.CriteriaID = this.CriteriaID;
                fd.Field = this.CriteriaField;
                fd.Operator = this.OperatorInformation.CurrentOperatorDisplay;
                fd.Value = this.CriteriaValue;

                return fd;
            }
        }

        #endregion

        public BaseCriteriaInformation(
            ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
            ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow)
        {
            if (criteriaRow == null)
            {
                throw new ArgumentNullException("criteriaRow", "Criteria row cannot be null");
            }

            if (valueRow == null)
            {
                throw new ArgumentNullException("valueRow", "Value row cannot be null");
            }

            m_CriteriaRow = criteriaRow;
            m_ValueRow = valueRow;
        }

        #region Delete Method

        /// <summary>
        /// Delete the meta data and operands of this field
        /// </summary>
        public void Delete()
        {
            // Both rows are marked deleted together; rows that were never added to their table
            // throw from DataRow.Delete.
            this.CriteriaRow.Delete();
            this.ValueRow.Delete();
        }

        /// <summary>
        /// Clones the critiera details from one instance to other
        /// </summary>
        /// <param name="targetInfo"></param>
        protected virtual void CloneCriteriaDetails(BaseCriteriaInformation targetInfo)
        {
            if (targetInfo == null)
            {
                throw new ArgumentNullException("targetInfo");
            }

            // The operator is copied first because its setter may change the target's value row,
            // for example by writing a keyword; the check below depends on that result.
            targetInfo.OperatorInformation.CurrentOperatorValue = m_opInfo.CurrentOperatorValue;
            // Field type is written back as the integer form, the same form the constructors
            // compare against.
            targetInfo.FieldDataType = this.FieldDataType;            
            targetInfo.CriteriaField = this.CriteriaField;
            targetInfo.CustomFieldID = this.CustomFieldID;
            targetInfo.IsCustomField = this.IsCustomField;
            // A constant value was already written by the operator setter, so copying here would
            // overwrite that keyword with the source's text.
            if (!targetInfo.OperatorInformation.IsValueConstant)
            {
                targetInfo.CriteriaValue = this.CriteriaValue;
            }
        }

        #endregion

    }
}
