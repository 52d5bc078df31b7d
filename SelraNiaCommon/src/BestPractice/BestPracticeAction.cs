/*
 * Holds one action of a best practice: the practice ID, a GUID string, an action type, a display
 * name, an optional tooltip and an ordered list of typed parameters. The first four values are
 * fixed at construction and only the tooltip can be changed later. Parameters are appended through
 * either AddParam overload. Each BestPracticeActionParams pairs a parameter type with a string
 * value, and both stay settable.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace SelraNia.Common.BestPractice
{
    public class BestPracticeActionDetails
    {
        private long practiceID;
        private string actionGUID;
        private BestPracticeActionType actionType;
        private string displayName;
        private string tooltip;
        /// <summary>
        /// Stays null until the first AddParam call, so Params returns null, not an empty list, for
        /// an action that has no parameters.
        /// </summary>
        private List<BestPracticeActionParams> actionParams;

        /// <summary>
        /// Delegates with an empty tooltip, so Tooltip is an empty string rather than null when
        /// none is given.
        /// </summary>
        public BestPracticeActionDetails(long practiceID, string actionGUID, BestPracticeActionType actionType, string displayName)
            : this(practiceID, actionGUID, actionType, displayName, string.Empty)
        { }

        public BestPracticeActionDetails(long practiceID, string actionGUID, BestPracticeActionType actionType, string displayName, string tooltip)
        {
            this.practiceID = practiceID;
            this.actionGUID = actionGUID;
            this.actionType = actionType;
            this.displayName = displayName;
            this.tooltip = tooltip;
        }

        public long PracticeID
        {
            [DebuggerNonUserCode]
            get { return this.practiceID; }
            private set { this.practiceID = value; }
        }

        public string ActionGUID
        {
            [DebuggerNonUserCode]
            get { return this.actionGUID; }
            private set { this.actionGUID = value; }
        }

        public BestPracticeActionType ActionType
        {
            [DebuggerNonUserCode]
            get { return this.actionType; }
            private set { this.actionType = value; }
        }

        public string DisplayName
        {
            [DebuggerNonUserCode]
            get { return this.displayName; }
            private set { this.displayName = value; }
        }

        public string Tooltip
        {
            [DebuggerNonUserCode]
            get { return this.tooltip; }
            set { this.tooltip = value; }
        }

        public List<BestPracticeActionParams> Params
        {
            [DebuggerNonUserCode]
            get { return this.actionParams; }
            private set { this.actionParams = value; }
        }

        /// <summary>
        /// Wraps the type and value in a new BestPracticeActionParams and hands it to the other
        /// overload, so both overloads share the lazy list creation.
        /// </summary>
        public void AddParam(BestPracticeActionParamType paramType, string paramValue)
        {
            BestPracticeActionParams actionParam = new BestPracticeActionParams(paramType, paramValue);
            this.AddParam(actionParam);
        }

        public void AddParam(BestPracticeActionParams actionParam)
        {
            // The list is created on first use; parameters keep their insertion order, and
            // repeated types or values are all kept.
            if (this.actionParams == null)
            {
                this.actionParams = new List<BestPracticeActionParams>();
            }
            this.actionParams.Add(actionParam);
        }
    }

    public class BestPracticeActionParams
    {
        private BestPracticeActionParamType paramType;
        private string paramValue;

        public BestPracticeActionParams(BestPracticeActionParamType paramType, string paramValue)
        {
            this.paramType = paramType;
            this.paramValue = paramValue;
        }

        public BestPracticeActionParamType ParamType
        {
            [DebuggerNonUserCode]
            get { return this.paramType; }
            set { this.paramType = value; }
        }

        public string ParamValue
        {
            [DebuggerNonUserCode]
            get { return this.paramValue; }
            set { this.paramValue = value; }
        }
    }
}
