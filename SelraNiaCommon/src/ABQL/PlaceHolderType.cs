/*
 * Names the input kinds a placeholder can take, such as text, lists or dates.
 */
using System.Collections.Generic;

namespace SelraNia.Common.ABQL
{
    public enum PlaceHolderType
    {
        Text,
        List,
        Combo,
        Checkbox,
        RadioGroup,
        Number,
        Date,
    }

}
