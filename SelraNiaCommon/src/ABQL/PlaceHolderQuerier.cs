using SelraNia.Common.ABQL;
using SelraNia.Common.Types;

namespace SelraNia.Common.ABQL
{
    /// <summary>
    /// Sends an event when ABQL encounters a PlaceHolder
    /// </summary>
	public delegate void PlaceHolderQuerier(object sender, PlaceHolderEventArgs e);
}
