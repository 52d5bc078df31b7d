/*
 * Declares a client operation that only forwards its end-of-operation handler to the
 * ClientOperation base and adds nothing else.
 */
#region Usings

using System.Windows.Forms;

using SelraNia.Client.Common.ABSettings.ABSections;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources.Messages;

#endregion

namespace SelraNia.Client.Common.Document
{
	public class QuickDocToWordConversion : ClientOperation
	{
		public QuickDocToWordConversion(EndOperationHandler endHandler) : base(endHandler)
		{ }
	}
}
