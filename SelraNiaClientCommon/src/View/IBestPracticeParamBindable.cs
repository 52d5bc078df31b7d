/*
 * Editor for one best practice parameter row that reports its parameter type and inherits save,
 * reject and dirty tracking.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.BestPractice;

namespace SelraNia.Client.Common.View
{
    public interface IBestPracticeParamBindable: IBaseBestPracticeParam
    {       
        void DataBind(long userID, CTemplateDataset.BestPracticeParamsRow bindableRow);
        BestPracticeActionParamType ParamType { get; }

    }
}
