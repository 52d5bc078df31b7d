/*
 * Best practice editor whose InsertAction event passes an action editor and action details to a
 * handler that returns a string, with CanInsert gating insertion.
 */
using System;

namespace SelraNia.Client.Common.View
{
    public interface IBestPracticeEditor
    {
        event EventHandler RemoveDeletedPracticeData;
        event InsertActionEventHandler InsertAction;

        bool CanInsert { get; set; }
    }

    public delegate string InsertActionEventHandler(object sender, IBestPracticeActionEditor actionEditorDailog, string actionText, string actionGuid, SelraNia.Common.BestPractice.BestPracticeActionType actionType, string actionTooltip);
}
