/*
 * Each method is a pass-through for template and field calls: it gets the remote ITypesHandler
 * from GetRemoteObject on Base and forwards its arguments unchanged. Results come back as the
 * handler returns them, and the class keeps no state of its own. The only local logic is the
 * three-argument GetAllAvailableTemplates overload, which calls the four-argument one.
 */
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.IpcProcess.Types;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Process.Proxy.API
{
	#region TypesAPI

	/// <summary>
	/// Being internal, this class is reached from outside its assembly only through the ITypes
	/// interface.
	/// </summary>
	internal class TypesAPI : Base, ITypes
	{
		public CTemplateDataset[] UpdateTemplatesAndFields(long userID, CTemplateDataset dsTemplate)
		{
      return GetRemoteObject<ITypesHandler>().UpdateTemplatesAndFields(userID, dsTemplate);
		}

		public CTemplateDataset[] CreateTemplateAndFields(long userID, CTemplateDataset dsTemplate)
		{
      return GetRemoteObject<ITypesHandler>().CreateTemplateAndFields(userID, dsTemplate);
		}

		public void AddToFavorites(long userID, long templateID)
		{
      GetRemoteObject<ITypesHandler>().AddToFavorites(userID, templateID);
		}

    public void RemoveFromFavorites(long userID, long templateID)
		{
      GetRemoteObject<ITypesHandler>().RemoveFromFavorites(userID, templateID);
		}

    /// <summary>
    /// One call carries all the IDs, and the enable flag decides whether they are switched on or
    /// off.
    /// </summary>
    public void EnableTemplates(long userID, long[] templateIDs, bool enable)
		{  
      GetRemoteObject<ITypesHandler>().EnableTemplates(userID, templateIDs,enable);
		}

		/// <summary>
		/// This overload goes through the four-argument overload below, so any change there also
		/// changes what this one returns.
		/// </summary>
		public CEntityList GetAllAvailableTemplates(long accountID, TemplateAccessRightsEnum[] accessRights, TemplateState templateState)
		{
      // Without a document kind, the call asks for DocTypeEnum.Multi (any kind), so templates of
      // every kind are returned by this overload.
      return this.GetAllAvailableTemplates(accountID, accessRights, templateState, DocTypeEnum.Multi);
		}

    public CEntityList GetAllAvailableTemplates(long accountID, TemplateAccessRightsEnum[] accessRights, TemplateState templateState, DocTypeEnum docType)
    {
      return GetRemoteObject<ITypesHandler>().GetAllAvailableTemplates(accountID, accessRights, templateState, docType);
    }

		/// <summary>
		/// The list and dataset variants take the same arguments and differ only in return shape,
		/// an entity list or full template datasets.
		/// </summary>
		public CEntityList GetAllAvailableTemplatesListFromLocal(long accountID, DocTypeEnum docType)
		{
      return GetRemoteObject<ITypesHandler>().GetAllAvailableTemplatesListFromLocal(accountID, docType);
		}

    public CTemplateDataset[] GetAllAvailableTemplatesFromLocal(long accountID, DocTypeEnum docType)
    {
      return GetRemoteObject<ITypesHandler>().GetAllAvailableTemplatesFromLocal(accountID, docType);
    }

    public EntityIDDataSet GetNewestVersionsTemplates(long userID, EntityIDDataSet exisitingItemsAndTimeStamps)
		{
      return GetRemoteObject<ITypesHandler>().GetNewestVersionsTemplates(userID, exisitingItemsAndTimeStamps);
		}

    /// <summary>
    /// Takes the same ID-and-timestamp set as GetNewestVersionsTemplates but returns template
    /// datasets rather than an ID set.
    /// </summary>
    public CTemplateDataset[] GetNewestVersionsTemplatesThick(long userID, EntityIDDataSet exisitingItemsAndTimeStamps)
		{
      return GetRemoteObject<ITypesHandler>().GetNewestVersionsTemplatesThick(userID, exisitingItemsAndTimeStamps);
		}

    public CTemplateDataset[] GetClientTemplates(long accountID, long[] templateIDs)
		{
      return GetRemoteObject<ITypesHandler>().GetClientTemplates(accountID, templateIDs);
		}

		/// <summary>
		/// Even for a single template ID, the result is an array of datasets.
		/// </summary>
		public CTemplateDataset[] GetClientTemplate(long accountID, long templateID)
		{
      return GetRemoteObject<ITypesHandler>().GetClientTemplate(accountID, templateID);
		}

		public void RemoveFavoriteTemplateFromSettings(long userID, long templateID)
		{
      GetRemoteObject<ITypesHandler>().RemoveFavoriteTemplateFromSettings(userID, templateID);
		}

		/// <summary>
		/// Unlike AddToFavorites, this passes a whole template dataset rather than an ID.
		/// </summary>
		public void AddFavoriteTemplateToSettings(long userID, CTemplateDataset template)
		{
      GetRemoteObject<ITypesHandler>().AddFavoriteTemplateToSettings(userID, template);
    }

    public FieldDataSet GetPublicFields(long accountID)
    {
      return GetRemoteObject<ITypesHandler>().GetPublicFields(accountID);
    }

    /// <summary>
    /// The default is held per user and per document kind, so SetDefaultType with the same docType
    /// changes what this returns.
    /// </summary>
    public long GetDefaultType(long userID, DocTypeEnum docType)
    {
      return GetRemoteObject<ITypesHandler>().GetDefaultType(userID, docType);
    }

    public void SetDefaultType(long userID, long typeID, DocTypeEnum docType)
    {
      GetRemoteObject<ITypesHandler>().SetDefaultType(userID, typeID, docType);
    }
	}

	#endregion
}
