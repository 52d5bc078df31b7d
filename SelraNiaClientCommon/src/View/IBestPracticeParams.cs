/*
 * Editor over an array of best practice parameter rows, typed by action type, with inherited save
 * and reject.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.BestPractice;

namespace SelraNia.Client.Common.View
{
    public interface IBestPracticeParams : IBaseBestPracticeParam
    {
        void DataBind(long userID, CTemplateDataset.BestPracticeParamsRow[] localParams);
        BestPracticeActionType Type { get; }
    }
}
