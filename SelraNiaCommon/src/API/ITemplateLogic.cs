/*
 * Declares template operations: fetch, detail edits, enabling, favorites, availability by rights
 * and state, access rights, field membership, order and details, and state machine data as a
 * DataTable.
 */
using System.Data;
using SelraNia.Common.ABQL.SimpleSearch;
using SelraNia.Common.Types;
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;
using System.Collections.Generic;

namespace SelraNia.Common.API
{
    public interface ITemplateLogic
    {
        Template GetTemplate(long templateID);
        /// <summary>
        /// templateDetails is ref, so a changed value can be handed back to the caller.
        /// </summary>
        Template SetTemplateDetails(long templateID, ref TemplateDetails templateDetails);
        void EnableTemplates(long[] templateIDs, bool enable);
      
        EntityNameDataSet GetFavoriteTemplates();

        EntityIDDataSet GetAvailableTemplates(TemplateAccessRightsEnum[] rights, TemplateState templateState);

        /// <summary>
        /// Takes principal IDs and access rights as two separate arrays for one account.
        /// </summary>
        Template SetAccessRightMulti(long templateID, long accountID, long[] principalIDs, TemplateAccessRightsEnum[] accessRights);

        List<Template> GetTemplates(EntityIDDataSet idDS);
        Template AddFieldMulti(long templateID, FieldDetailsForTemplate[] fieldsDetails);
        Template SortFields(long templateID, long[] fieldIDs);
        Template UpdateTemplateFieldsDetails(long templateID, FieldDetailsForTemplate[] fields);

        DataTable GetStateMachine(long machineID);
    }
}
