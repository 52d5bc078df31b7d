using SelraNia.Client.Common.Unmanaged;

namespace SelraNia.Office.OutlookAddIn.Managers
{
	/// <summary>
	/// Base for managers that release unmanaged resources; it caches the add-in singleton when
	/// constructed.
	/// </summary>
	abstract class BaseManager : UnmanagedResourceHandler
	{
		/// <summary>
		/// Protected field
		/// </summary>
		protected readonly AddInManager _am;

		/// <summary>
		/// Abstract constructor
		/// </summary>
		protected BaseManager()
		{
			// AddInManager.Instance must already exist before any manager is constructed.
			_am = AddInManager.Instance;
		}
	}
}
