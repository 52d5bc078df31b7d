using System.Collections.Generic;
using SelraNia.Common.Entities;

namespace SelraNia.Common.ExitPoints.Fields
{
    /// <summary>
    /// Lets a hook fill or change field values from the server; results keep the order in which
    /// fields were asked for.
    /// </summary>
    public interface IFieldsEvents
    {
        /// <summary>
        /// Allows a developer to edit the values comming from the server,
        /// from a fixed set of fields.
        /// </summary>
        /// <param name="fields">A list of ID % Value couples.</param>
        /// <returns>The completed list of the 2 relevant fields (UserActivity & Attachment),
        /// in the form of a list of ID % Value(s) lists, by the order the fields were requested.</returns>
        IExitPointResult<List<List<IDValue>>> GetFieldsValues(List<IDValue> fields);
    }
}
