/*
 * Template operations for a user or account: creating and updating templates with their fields,
 * favorites, enabling, listing by access rights and state, and reading or setting the default type
 * per document type.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
	public interface ITypes
	{
		CTemplateDataset[] UpdateTemplatesAndFields(long userID, CTemplateDataset dsTemplate);

		CTemplateDataset[] CreateTemplateAndFields(long userID, CTemplateDataset dsTemplate);

		void AddToFavorites(long userID, long templateID);
		void RemoveFromFavorites(long userID, long templateID);
		void EnableTemplates(long accountID, long[] templateIDs, bool enable);

		CEntityList GetAllAvailableTemplates(long accountID, TemplateAccessRightsEnum[] accessRights, TemplateState templateState);

		/// <summary>
		/// The same listing as the overload above, narrowed further by a document type.
		/// </summary>
		CEntityList GetAllAvailableTemplates(long accountID, TemplateAccessRightsEnum[] accessRights, TemplateState templateState,
			DocTypeEnum docType);

		CEntityList GetAllAvailableTemplatesListFromLocal(long accountID, DocTypeEnum docType);

		/// <summary>
		/// Takes the IDs and timestamps already held. The Thick form returns full template data
		/// sets instead of an ID data set.
		/// </summary>
		EntityIDDataSet GetNewestVersionsTemplates(long userID, EntityIDDataSet exisitingItemsAndTimeStamps);
		CTemplateDataset[] GetNewestVersionsTemplatesThick(long userID, EntityIDDataSet exisitingItemsAndTimeStamps);

		CTemplateDataset[] GetClientTemplates(long accountID, long[] templateIDs);

		CTemplateDataset[] GetClientTemplate(long accountID, long templateID);

		CTemplateDataset[] GetAllAvailableTemplatesFromLocal(long accountID, DocTypeEnum docType);
		
		void RemoveFavoriteTemplateFromSettings(long userID, long templateID);

		void AddFavoriteTemplateToSettings(long userID, CTemplateDataset template);

		FieldDataSet GetPublicFields(long accountID);

		/// <summary>
		/// The default type is kept per user and document type, and SetDefaultType takes the type
		/// ID to store.
		/// </summary>
		long GetDefaultType(long userID, DocTypeEnum docType);
		void SetDefaultType(long userID, long typeID, DocTypeEnum docType);
	}
}
