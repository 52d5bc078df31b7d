/*
 * Orders SubItemFields by the creation time of their rows, oldest first, through one shared
 * comparer instance.
 */
using System;
using System.Collections.Generic;
using Janus.Windows.GridEX;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Sub item comparer
    /// </summary>
    class SubItemsComparer : IComparer<SubItemFields>
    {
        private static SubItemsComparer comparer;
        static SubItemsComparer()
        {
            comparer = new SubItemsComparer();
        }

        public static SubItemsComparer Comparer
        {
            get
            {
                return comparer;
            }
        }

        public int Compare(SubItemFields x, SubItemFields y)
        {
            // Neither argument may be null, since both rows are read directly.
            return x.SubItemRow.CreatedOn.CompareTo(y.SubItemRow.CreatedOn);
            
        }
    }
}
