/*
 * Declares the IPC contract for templates: creating and updating templates with their fields,
 * favorites, enabling, listing available templates, syncing newest versions, public fields and
 * default types. Favorites, syncing and default types are keyed by a user id, while enabling,
 * listing and public fields take an account id. Create and update each take one CTemplateDataset
 * and return an array of them.
 */
using SelraNia.Client.Common.IPC.Attributes;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Types
{
    [WellKnownClientType("typeshandler.rem")]
    public interface ITypesHandler
    {
        CTemplateDataset[] UpdateTemplatesAndFields(long userID, CTemplateDataset dsTemplate);
        CTemplateDataset[] CreateTemplateAndFields(long userID, CTemplateDataset dsTemplate);
        void AddToFavorites(long userID, long templateID);
        void RemoveFromFavorites(long userID, long templateID);
        /// <summary>
        /// One call switches every listed template together, and the bool picks on or off, so
        /// enabling and disabling share one path.
        /// </summary>
        void EnableTemplates(long accountID, long[] templateIDs, bool enable);
        CEntityList GetAllAvailableTemplates(long accountID,
                                                            TemplateAccessRightsEnum[] accessRights,
                                                            TemplateState templateState,
                                                            DocTypeEnum docType);
        CEntityList GetAllAvailableTemplatesListFromLocal(long accountID, DocTypeEnum docType);
        /// <summary>
        /// Takes the caller's known ids with their timestamps and returns an EntityIDDataSet,
        /// whereas the Thick variant below returns full CTemplateDataset objects for the same
        /// input.
        /// </summary>
        EntityIDDataSet GetNewestVersionsTemplates(long userID, EntityIDDataSet exisitingItemsAndTimeStamps);
        CTemplateDataset[] GetNewestVersionsTemplatesThick(long userID, EntityIDDataSet exisitingItemsAndTimeStamps);
        CTemplateDataset[] GetClientTemplates(long accountID, long[] templateIDs);
        CTemplateDataset[] GetClientTemplate(long accountID, long templateID);
        CTemplateDataset[] GetAllAvailableTemplatesFromLocal(long accountID, DocTypeEnum docType);
        void RemoveFavoriteTemplateFromSettings(long userID, long templateID);
        /// <summary>
        /// Unlike AddToFavorites, which takes only an id, this takes the whole template dataset.
        /// </summary>
        void AddFavoriteTemplateToSettings(long userID, CTemplateDataset template);
        FieldDataSet GetPublicFields(long accountID);
        long GetDefaultType(long userID, DocTypeEnum docType);
        void SetDefaultType(long userID, long typeID, DocTypeEnum docType);
    }
}
