using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Shared.Resources.Messages;

using System;
using System.Windows.Forms;

using SelraNia.Client.Common.Cache;

namespace SelraNia.Client.Common.Document
{
	public class RelationBuilder
	{
		#region Public methods
	
		/// <summary>
		/// Creates relationships between the specified updated documents and all the documents that were relevant to the update operation
		/// </summary>
		/// <param name="allDocs">Contains all the documents that were relevant to the update operation, i.e documents that were either related or updated or both</param>
		/// <param name="updatedDocs">Contains the updated documents</param>
		/// <exception cref="ArgumentNullException">Throws an <see cref="ArgumentNullException"/> if the specified <see cref="allDocs"/> documents collection is null or empty or if <see cref="updatedDocs"/> documents collection is null</exception>
		public static void RecoverBrokenRelationshipsInCache(long userId, CDocDataSet[] allDocs, CDocDataSet[] updatedDocs, ICache cacheApi)
		{
			// Counts of the links each call recovered; every call sets them anew.
			var allDocsIndex = 0;
			var updatedDocsIndex = 0;

			// validate arguments
			if (allDocs == null || allDocs.Length == 0)
				throw new ArgumentNullException(nameof(allDocs));
			// An empty updatedDocs array is allowed and does nothing. Only a null array is
			// rejected.
			if (updatedDocs == null)
				throw new ArgumentNullException(nameof(updatedDocs));

			//
			// see if we have broken relationships to deal with
			//
			foreach (var ds in updatedDocs)
			   if (ds.PrimaryDoc.DocType != (int)SelraNia.Common.Types.DocTypeEnum.None)
			   {
			       // Documents without a type are skipped and are not written to the cache.
			       RelationHelper.RecoverBrokenRelationships(ds, allDocs, out allDocsIndex, out updatedDocsIndex);

			       // Changes are accepted before caching, so the cached copy carries no pending
			       // row states.
			       ds.AcceptChanges();

			       // write CDocs to cache
			       cacheApi.AddObject(userId, ds);
			   }
		}
		#endregion Public methods
	}
}
