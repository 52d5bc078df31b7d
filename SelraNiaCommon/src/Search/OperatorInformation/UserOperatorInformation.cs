/*
 * Supplies the operators for user criteria and keeps the value row in step with them. Me marks the
 * value as constant and stores the text "Me", while In clears the constant flag and empties the
 * value.
 */
using System.Resources;
using SelraNia.Common.Types;
using System;
using SelraNia.Shared.Resources.Enums;
using FieldDataTypeEnum = SelraNia.Common.Types.FieldDataTypeEnum;

namespace SelraNia.Common.Search.OperatorInformation
{
    /// <summary>
    /// Class that represents user operands
    /// </summary>
    public class UserOperatorInformation : BaseOperatorInformation<UserOperatorInformation.UserOperatorTypesEnum>
    {
        /// <summary>
        /// Enum that represents available user operator types
        /// </summary>
        public enum UserOperatorTypesEnum
        {            
            Me = 1,
            In = 2
        }


        /// <summary>
        /// Gets/sets the current operator value
        /// </summary>
        public override int CurrentOperatorValue
        {
            get
            {
                return base.CurrentOperatorValue;
            }
            set
            {
                // The code is stored first; a code other than Me or In is kept but leaves the
                // value row as it was.
                base.CurrentOperatorValue = value;

                switch ((UserOperatorTypesEnum)value)
                {
                    case UserOperatorTypesEnum.Me:
                        ValueRow.IsConstant = true;
                        ValueRow.Value = UserOperatorTypesEnum.Me.ToString();
                        break;
                    case UserOperatorTypesEnum.In:
                        // Switching to In discards any previous value, including one entered under
                        // an earlier In selection, since the value is set to an empty string every
                        // time.
                        ValueRow.IsConstant = false;
                        ValueRow.Value = String.Empty;
                        break;
                }
            }
        }

        protected override ResourceManager ResourceManager
        {
            get { return SelraNia.Shared.Resources.Enums.UserOperatorTypesEnum.ResourceManager; }
        }

        /// <summary>
        /// Constructor that specifies initial operator details
        /// </summary>
        /// <param name="criteriaRow">Criteria data row</param>
        /// <param name="valueRow">Value data row</param>
        public UserOperatorInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
                                       ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            if (criteriaRow.FieldType != ((int)FieldDataTypeEnum.USER).ToString())
            {
                throw new ArgumentException("The criteria row is not a user criteria row", "criteriaRow");
            }

            // A new row defaults to Me, so its value row starts constant with the text "Me"; a
            // loaded row keeps its stored operator and value.
            if (String.IsNullOrEmpty(CriteriaRow.Operator))
            {
                this.CurrentOperatorValue = (int)UserOperatorTypesEnum.Me;
            }
        }

    }
}
