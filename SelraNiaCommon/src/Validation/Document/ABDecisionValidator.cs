/*
 * Checks whether the first document row in a CDocDataSet may be frozen or reopened, using only the
 * CanFreeze and CanReopen flags on that row. Each public method forwards to a private one that
 * returns an empty list when allowed or a single insufficient-privileges message when not, and
 * neither calls the shared regular-operations check.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Xml.XPath;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Validation.Document
{
    public class ABDecisionValidator : Validator
    {
        public static List<string> IsValidForFreeze(CDocDataSet doc)
        {
            return isValidForFreeze(doc);
        }

        public static List<string> IsValidForReopen(CDocDataSet doc)
        {
            return isValidForReopen(doc);
        }

        static List<string> isValidForFreeze(CDocDataSet doc)
        {
            // Only Docs[0] is read, so the dataset must hold at least one Docs row.
            if (doc.Docs[0].CanFreeze)
            {
                return new List<string>();
            }
            else
            {
                return new List<string> { Messages.Validations.ErrorInsufficientPrivileges };
            }
        }

        static List<string> isValidForReopen(CDocDataSet doc)
        {
            if (doc.Docs[0].CanReopen)
            {
                return new List<string>();
            }
            else
            {
                return new List<string> { Messages.Validations.ErrorInsufficientPrivileges };
            }
        }
    }
}
