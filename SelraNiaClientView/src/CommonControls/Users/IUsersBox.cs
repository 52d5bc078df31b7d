using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.CommonControls.Users
{
	/// <summary>
	/// Marks the boxes in which users are typed and resolved.
	/// </summary>
	public interface IUsersBox : IDisposable
	{
		/// <summary>Shows the users holding the right on the item.</summary>
		void Bind(CDocDataSet docDS, DocRightsEnum docRightsEnum);

		/// <summary>The resolved users' names, joined by the delimiter and a space.</summary>
		string ResolvedNamesText { get; }

		/// <summary>The resolved users' titles, joined by the delimiter and a space.</summary>
		string ResolvedNamesTitles { get; }

		/// <summary>The text that separates the names.</summary>
		string Delimiter { get; set; }
	}
}
