/*
 * Extends the document contract with decision operations: create, edit, duplicate, delete, freeze,
 * unfreeze and reopen, plus To and Cc recipient lists. Most calls return the changed Doc, and
 * batch calls take an array of decision IDs alongside an array of settings objects.
 */
using SelraNia.Common.Types;
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;
using SelraNia.Common.ABQL.SimpleSearch;
using System.Collections.Generic;

namespace SelraNia.Common.API
{
	public interface IDecisionLogic : IDocLogic
	{
		Doc CreateDecision(DecisionDetails details);
        Doc CreateDecision(DecisionDetails details, CustomFieldStruct[] customFields);
    
    	Doc SetDecisionDetails(long decisionID, DecisionDetails decisionDetails);
        Doc SetDecisionDetails(long decisionID, DecisionDetails decisionDetails, CustomFieldStruct[] customFields);
    
		Doc DuplicateDecision(long decisionID, bool copyAttachment);

		/// <summary>
		/// Batch shape shared with reopen, freeze and unfreeze: an ID array beside a settings
		/// array, returning a list of Docs.
		/// </summary>
		List<Doc> DeleteDecision(long[] decisionIDs, DecisionDelete[] decisionDelete);
    
    	Doc AddToRecipients(long decisionID, long[] toRecipients);
		Doc RemoveToRecipients(long decisionID, long[] toRecipients);

		Doc AddCcRecipients(long decisionID, long[] ccRecipients);
		Doc RemoveCcRecipients(long decisionID, long[] ccRecipients);

		List<Doc> ReopenDecision(long[] decisionIDs, DecisionReopen[] unfreezeParams);

		/// <summary>
		/// Takes both recipient lists in one call, while each Add/Remove pair above changes one
		/// list.
		/// </summary>
		Doc UpdateUsers(long decisionID, long[] toRecipients, long[] ccRecipients);

        List<Doc> FreezeDecision(long[] decisionIDs, DecisionFreeze[] freezeParams);
        /// <summary>
        /// UnfreezeDecision takes DecisionReopen settings, the same type ReopenDecision takes under
        /// the name unfreezeParams.
        /// </summary>
        List<Doc> UnfreezeDecision(long[] decisionIDs, DecisionReopen[] reopenParams);
    }
 }
