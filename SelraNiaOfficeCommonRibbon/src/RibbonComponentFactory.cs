/*
 * Turns a supported command bar interface type into its ribbon implementation, passing along the
 * extension and the parent command bar. Containers and list controls call it to create children.
 */
using System;
using System.Collections.Generic;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.Ribbon
{
    internal class RibbonComponentFactory
    {
        /// <summary>
        /// Eight supported interfaces. CreateComponent rejects any type not in this list before
        /// building anything.
        /// </summary>
        private static readonly List<Type> _typeList;

        static RibbonComponentFactory()
        {
            _typeList = new List<Type>();
            _typeList.Add(typeof (IButton));
            _typeList.Add(typeof (IToggleButton));
            _typeList.Add(typeof (ISplitButton));
            _typeList.Add(typeof (IDropDown));
            _typeList.Add(typeof (IDropDownMenu));
            _typeList.Add(typeof (IGallery));
            _typeList.Add(typeof (ISeparator));
            _typeList.Add(typeof (IButtonGroup));
        }

        public static T CreateComponent<T>(IUIExtension ext, ICommandBar parent) where T : ICommandBarComponent
        {
            var t = typeof (T);
            // Types are matched exactly, so an interface derived from a listed one is still
            // rejected. For example, an unlisted type T throws "Type '<T's full name>' is not
            // supported."
            if (!_typeList.Contains(t))
                throw new Exception(string.Format("Type '{0}' is not supported.", t.FullName));

            ICommandBarComponent item;
            if (t.Equals(typeof (IButton)))
                item = new RibbonButton(ext, parent);
            else if (t.Equals(typeof (IToggleButton)))
                item = new RibbonToggleButton(ext, parent);
            else if (t.Equals(typeof (ISplitButton)))
                item = new RibbonSplitButton(ext, parent);
            else if (t.Equals(typeof (IDropDown)))
                item = new RibbonDropDown(ext, parent);
            else if (t.Equals(typeof (IDropDownMenu)))
                item = new RibbonDropDownMenu(ext, parent);
            else if (t.Equals(typeof (IGallery)))
                item = new RibbonGallery(ext, parent);
            else if (t.Equals(typeof (IButtonGroup)))
                item = new RibbonButtonGroup(ext, parent);
            else
                item = new RibbonSeparator(ext, parent);

            return (T) item;
        }
    }
}
