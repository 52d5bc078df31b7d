/*
 * Wraps a boolean criterion whose value row holds the flag as the text "1" or "0", and pairs it
 * with a BooleanOperatorInformation built on the same two rows. Construction rejects rows whose
 * stored field type is not the boolean type, and both Clone overloads copy criterion details
 * through the base class's CloneCriteriaDetails.
 */
using System;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.Search.CriteriaInformation
{
    /// <summary>
    /// Class implementation for Boolean value type criteria
    /// </summary>
    public class BooleanCriteriaInformation : BaseCriteriaInformation
    {
        /// <summary>
        /// Gets/sets the boolean value of the criteria
        /// </summary>
        public bool BooleanValue
        {
            get
            {
                long interim;

                // Any whole number is accepted, and only values above zero read as true: "1" and
                // "5" give true, "0" and "-1" give false, while an empty or non-numeric value
                // throws.
                if (!long.TryParse(this.CriteriaValue, out interim))
                {
                    throw
                        new InvalidCastException("Invalid Criteria value: '" + this.CriteriaValue + "' is not a number");
                }

                return interim > 0;
            }
            set
            {
                this.CriteriaValue = value ? "1" : "0";
            }
        }

        /// <summary>
        /// Gets the boolean operator
        /// </summary>
        public SelraNia.Common.Search.OperatorInformation.BooleanOperatorInformation BooleanOperator
        {
            get { return (SelraNia.Common.Search.OperatorInformation.BooleanOperatorInformation)m_opInfo; }
        }

        public BooleanCriteriaInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
                                         ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            // The base constructor has already rejected null rows, so FieldType can be read here;
            // the check compares text, so the row must hold exactly the enum's number written as a
            // string.
            if (criteriaRow.FieldType != ((long)FieldDataTypeEnum.BOOL).ToString())
            {
                throw new ArgumentException("The criteria row is not a boolean criteria row", "criteriaRow");
            }

            m_opInfo = new SelraNia.Common.Search.OperatorInformation.BooleanOperatorInformation(criteriaRow, valueRow);
        }

        public override void Clone(ICriteriaInformation targetInfo)
        {
            if (!(targetInfo is BooleanCriteriaInformation))
            {
                throw new InvalidCastException("targetInfo is not BooleanCriteriaInformation");
            }

            this.CloneCriteriaDetails(targetInfo as BooleanCriteriaInformation);
        }

        /// <summary>
        /// The new rows must already carry the boolean field type, or the constructor throws before
        /// any details are copied.
        /// </summary>
        public override ICriteriaInformation Clone(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criRow, ClientDataSets.CSearchCriteriasDataSet.ValuesRow valRow)
        {
            BooleanCriteriaInformation clonedInfo = new BooleanCriteriaInformation(criRow, valRow);
            CloneCriteriaDetails(clonedInfo);

            return clonedInfo;
        }
    }
}
