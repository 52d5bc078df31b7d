/*
 * Holds one action of a best practice. Its practice ID, GUID and type are fixed at construction,
 * and its Parameters list starts empty. Template.GetBestPractice builds it from an action row by
 * parsing the stored ActionGUID string with new Guid. It then adds one
 * TemplatePracticeActionParameter for each parameter row with that same GUID.
 */
#pragma warning disable 1591
namespace SelraNia.Common.Entities {
    using System;
    using System.Collections.Generic;
    using SelraNia.Common.BestPractice;
    
    public class TemplatePracticeAction {
        private readonly long practiceID;
        private readonly Guid actionID;
        private readonly BestPracticeActionType type;
        /// <summary>
        /// Parameters returns this list itself, so callers add to it in place; it is never null.
        /// </summary>
        private List<TemplatePracticeActionParameter> parameters;

        public TemplatePracticeAction(long practiceID, Guid actionID, BestPracticeActionType type) {
            this.practiceID = practiceID;
            this.actionID = actionID;
            this.type = type;
            this.parameters = new List<TemplatePracticeActionParameter>();
        }
        /// <summary>
        /// Practice ID
        /// </summary>
        public long PracticeID {
            get { return this.practiceID;}
        }
        /// <summary>
        /// Action unique GUID
        /// </summary>
        public Guid ActionID {
            get { return this.actionID;}
        }
        /// <summary>
        /// Action's type
        /// </summary>
        public BestPracticeActionType Type {
            get { return this.type;}
        }
        /// <summary>
        /// The method's parameters list
        /// </summary>
        public List<TemplatePracticeActionParameter> Parameters {
            get { return this.parameters;}
        }
    }
}
