/*
 * Holds one typed parameter of a best-practice action, fixed at construction.
 * Template.GetBestPractice creates one for each parameter row and ties it to its action only by
 * adding it to that action's Parameters list. ActionID repeats the owning action's GUID.
 */
#pragma warning disable 1591

namespace SelraNia.Common.Entities {
    using System;
    
    public class TemplatePracticeActionParameter
    {
        private readonly Guid actionID;
        private readonly SelraNia.Common.BestPractice.BestPracticeActionParamType type;
        /// <summary>
        /// Kept as the raw stored string, without interpretation.
        /// </summary>
        private readonly string value;

        public TemplatePracticeActionParameter(Guid actionID, SelraNia.Common.BestPractice.BestPracticeActionParamType type, string value)
        {
            this.actionID = actionID;
            this.type = type;
            this.value = value;
        }
        /// <summary>
        /// Associated action ID
        /// </summary>
        public Guid ActionID {
            get { return this.actionID;}
        }
        /// <summary>
        /// Parameter type
        /// </summary>
        public SelraNia.Common.BestPractice.BestPracticeActionParamType Type {
            get { return this.type;}
        }
        /// <summary>
        /// Parameter value
        /// </summary>
        public string Value {
            get { return this.value; }
        }
    }
}
