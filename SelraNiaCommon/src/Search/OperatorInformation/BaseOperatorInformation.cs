using System;
using System.Collections.Generic;
using System.Text;
using SelraNia.Common.Types;
using System.Resources;
using SelraNia.Common.ClientDataSets;
using SelraNia.Shared.Resources.Enums;
using FieldDataTypeEnum = SelraNia.Common.Types.FieldDataTypeEnum;

namespace SelraNia.Common.Search.OperatorInformation
{
    /// <summary>
    /// Provides common implementation for Operator Information classes
    /// </summary>
    /// <typeparam name="T">Enum class that represents available operators</typeparam>
    public abstract class BaseOperatorInformation<T> : IOperatorInformation
    {
        #region Members

        protected ClientDataSets.CSearchCriteriasDataSet.CriteriasRow m_CriteriaRow;
        protected ClientDataSets.CSearchCriteriasDataSet.ValuesRow m_ValueRow;
        protected Dictionary<int, string> m_AvailableOperators;

        #endregion

        #region Abstract

        protected abstract ResourceManager ResourceManager { get; }

        #endregion

        #region Properties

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

        /// <summary>
        /// Gets the data type of the criteria field
        /// </summary>
        public FieldDataTypeEnum FieldDataType
        {
            // Throws if the row's field type is empty or not numeric; the criteria classes check
            // this text in their constructors before anything reads it.
            get { return (FieldDataTypeEnum)long.Parse(CriteriaRow.FieldType); }
        }

        /// <summary>
        /// Gets/sets the current operator value
        /// </summary>
        public virtual int CurrentOperatorValue
        {
            // Throws if the operator text is empty or not numeric, which is why each subclass
            // constructor writes a default when the row has none.
            get { return int.Parse(CriteriaRow.Operator); }
            set { CriteriaRow.Operator = value.ToString(); }
        }

        /// <summary>
        /// Gets the current operator value in a meaningful form
        /// </summary>
        public string CurrentOperatorDisplay
        {
            // Throws KeyNotFoundException when the stored operator is not in AvailableOperators,
            // for example a date operator that the date list leaves out.
            get { return AvailableOperators[CurrentOperatorValue]; }
        }

        /// <summary>
        /// Gets all the operator values and operator display names that are available. The key to the dictionary
        /// is the operator value and value of the dictionary is the operator display value.
        /// </summary>
        Dictionary<int, string> IOperatorInformation.AvailableOperators
        {
            get { return AvailableOperators; }
        }

        /// <summary>
        /// Gets all the operator values and operator display names that are available. The key to the dictionary
        /// is the operator value and value of the dictionary is the operator display value.
        /// </summary>
        public virtual Dictionary<int, string> AvailableOperators
        {
            // The dictionary is built once per instance, on first use; the resource strings come
            // from the UI culture at that moment and are not looked up again.
            get
            {
                if (m_AvailableOperators == null)
                {
                    m_AvailableOperators = new Dictionary<int, string>();

                    // Iterating the enum as int assumes the underlying type of T is int; GetValues
                    // returns values in ascending order, so the dictionary is filled in that
                    // order.
                    foreach (int operatorValue in Enum.GetValues(typeof(T)))
                    {
                        string operatorName = Enum.GetName(typeof(T), operatorValue);

                        // GetString returns null when a resource key is missing, so an operator
                        // with no localized name still appears, with a null display name.
                        m_AvailableOperators.Add(operatorValue, ResourceManager.GetString(operatorName));                        
                    }
                }

                return m_AvailableOperators;
            }
        }

        /// <summary>
        /// Gets whether the current operator value will need the parameter field.
        /// </summary>
        public bool IsValueConstant
        {
            // True when the value row holds a keyword such as a relative date or "Me" rather than
            // user input; cloning and the date setter check it.
            get { return m_ValueRow.IsConstant; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor that assigns the data rows for criteria and value row
        /// </summary>
        /// <param name="criteriaRow">Criteria data row</param>
        /// <param name="valueRow">Value data row</param>
        public BaseOperatorInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow, ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow)
        {
            // Both rows are required because subclasses read and write them in their own
            // constructors straight after this one returns.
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

        #endregion


    }
}
