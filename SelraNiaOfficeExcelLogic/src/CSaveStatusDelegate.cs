/*
 * Declares StatusUpdate, a callback that takes a user ID, a CDocDataSet passed by reference and
 * progress details.
 */
using SelraNia.Common.Entities;
using SelraNia.Common;
using SelraNia.Common.Logging;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.SoapExtension;

namespace SelraNia.Office.Excel.Logic
{
    public delegate void StatusUpdate(long userID, ref SelraNia.Common.ClientDataSets.CDocDataSet data, SelraNia.Common.SoapExtension.ProgressNotifierDetails progressDetails);
}
