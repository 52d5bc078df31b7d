/*
 * Declares two callbacks; the time-select one returns its document through an out parameter.
 */
using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Logic
{
    public delegate void AfterCloseDelegate();

	public delegate void TimeSelectDelegate(string globalAppointmentID, DateTime startDate, out CDocDataSet cDocDataSet);
}
