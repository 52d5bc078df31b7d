/*
 * Pushes new values into a control as string pairs keyed by field id.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.Client.Common.View
{
    public interface Iinfluencable
    {
        void UpdateValues(long userID, Dictionary<long, List<KeyValuePair<String, String>>> fieldsValues);
    }
}
