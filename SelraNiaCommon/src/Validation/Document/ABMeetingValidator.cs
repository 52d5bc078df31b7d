/*
 * Validates creating, deleting and publishing meeting documents, with each public method
 * forwarding to a private one that applies no capability-flag checks of its own. Every result is
 * whatever Validator.IsValidForRegularOperations returns for the dataset, so the three actions are
 * validated identically.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.Validation.Document
{
    public class ABMeetingValidator : Validator
    {
        public static List<string> IsValidForCreate(CDocDataSet doc)
        {
            return isValidForCreate(doc);
        }

        public static List<string> IsValidForDelete(CDocDataSet doc)
        {
            return isValidForDelete(doc);
        }

        public static List<string> IsValidForPublish(CDocDataSet doc)
        {
            return isValidForPublish(doc);
        }

        static List<string> isValidForCreate(CDocDataSet doc)
        {
            return Validator.IsValidForRegularOperations(doc);
        }

        static List<string> isValidForDelete(CDocDataSet doc)
        {
            return Validator.IsValidForRegularOperations(doc);
        }

        static List<string> isValidForPublish(CDocDataSet doc)
        {
            return Validator.IsValidForRegularOperations(doc);
        }
    }
}
