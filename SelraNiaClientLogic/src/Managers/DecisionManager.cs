/*
 * Provides one shared object that creates, deletes, freezes and reopens decision documents held as
 * CDocDataSet. Every Create overload ends in the template-and-parent overload, which asks
 * DocFactory for a Decision draft. The ID-based overloads first resolve the template or decision
 * through the client cache. Delete, freeze and reopen each check the client connection first, then
 * hand the work to static DecisionFormController operations.
 */
using System;
using System.Data;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Logic.Controllers;
using SelraNia.Client.Logic.Controllers.Documents;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Logic.Managers
{
    internal class DecisionManager : BaseDocumentManager, IDecisionManager
    {
        #region Declaration

        #region Singleton
        /// <summary>
        /// Built in the static constructor, so the one instance exists before Instance is first
        /// read.
        /// </summary>
        static DecisionManager instance;
        static DecisionManager()
        {
            instance = new DecisionManager();
        }

        private DecisionManager(){}  // preventing instantiate of singleton 

        public static DecisionManager Instance
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return instance; }

        }
        #endregion //Singleton

        /// <summary>
        /// The cast uses 'as', so a DataSet that is not a CDocDataSet reaches the controller as
        /// null rather than throwing.
        /// </summary>
        internal override BaseController CreateController(Int64 userID, System.Data.DataSet dsDecision)
        {
            return new DecisionFormController(userID, dsDecision as CDocDataSet);
        }
        #endregion //Declaration

        #region IDocumentManager methods.
        internal override Controllers.Documents.BaseDocController CreateDocController(Int64 userID, CDocDataSet dsDecision)
        {
            // Both this and CreateDecisionController route through CreateController; each 'as'
            // cast yields null instead of an exception if the controller type differs.
            return CreateController(userID, dsDecision) as BaseDocController;
        }

        internal DecisionFormController CreateDecisionController(Int64 userID, CDocDataSet dsDecision)
        {
            return CreateDocController(userID, dsDecision) as DecisionFormController;
        }

        public override CDocDataSet Create(Int64 userID, Int64 templateId)
        {
            var templateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(
                userID, templateId);
            // The connection check runs only for a positive ID the cache did not return; creation
            // then continues with whatever the lookup gave, possibly null.
            if (templateId > 0 && templateDS == null)
                ConnectionHelper.EnsureClientConnected();
            return Create(userID, templateDS);
        }

        public override CDocDataSet Create(Int64 userID, Int64 templateId, CDocDataSet parentDoc)
        {
            var templateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(
                userID, templateId);
            if (templateId > 0 && templateDS == null)
                ConnectionHelper.EnsureClientConnected();
            return Create(userID, templateDS, parentDoc);
        }

        public override CDocDataSet Create(Int64 userID, CTemplateDataset dsTemplate)
        {
            return Create(userID, dsTemplate, null);
        }

        public override CDocDataSet Create(
            Int64 userID, CTemplateDataset templateDataSet, CDocDataSet parentDoc)
        {
            // parentDoc is passed twice. Through Create(userID, template), both arguments are
            // null.
            return DocFactory.Instance.CreateDraft(
                userID, DocTypeEnum.Decision, templateDataSet, parentDoc, parentDoc);
        }

        public override void DeleteDocument(Int64 userID, CDocDataSet doc)
        {
            ConnectionHelper.EnsureClientConnected();
            DecisionFormController.DecisionDelete(userID, doc, null);
        }

        public CDocDataSet FreezeDecision(Int64 userID, CDocDataSet dsDecision)
        {
            ConnectionHelper.EnsureClientConnected();

            // The operation returns an array; only its first element is handed back, and a null
            // array becomes a null result.
            CDocDataSet[] result = DecisionFormController
                .DecisionFreeze(userID, dsDecision, null);

            if (result == null)
                return null;

            return result[0];
        }

        public CDocDataSet FreezeDecision(Int64 userID, Int64 decisionID)
        {
            // The connection is checked here before the cache lookup, and again inside the
            // overload called below.
            ConnectionHelper.EnsureClientConnected();

            var dsDecision = ClientProxy.Instance.CacheAPI
                .GetObject<CDocDataSet>(userID, decisionID);

            return FreezeDecision(userID, dsDecision);
        }

        public CDocDataSet ReopenDecision(Int64 userID, CDocDataSet dsDecision)
        {
            ConnectionHelper.EnsureClientConnected();
            
            // Same pattern as freezing: null passes through as null, otherwise the caller gets
            // result[0].
            CDocDataSet[] result = DecisionFormController
                .DecisionReopen(userID, dsDecision);

            if (result == null)
                return null;

            return result[0];
        }

        public CDocDataSet ReopenDecision(Int64 userID, Int64 decisionID)
        {
            ConnectionHelper.EnsureClientConnected();
            
            // The cached decision is passed on without a null check, so a missing ID reaches the
            // overload above as null.
            return ReopenDecision(userID, ClientProxy.Instance.CacheAPI
                .GetObject<CDocDataSet>(userID, decisionID));
        }

        #endregion //IDocumentManager methods.
    }
}
