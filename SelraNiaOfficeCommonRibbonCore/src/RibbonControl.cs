/*
 * Base for individual ribbon controls. Each property reads or writes the component's
 * PropertyStorage, and WriteXmlAttributes asks that storage to emit its attributes, one call after
 * another, into the element that a subclass's WriteXmlElementStart has opened. Subclasses either
 * extend this attribute set through base.WriteXmlAttributes or replace it with their own subset.
 * List-style controls add WriteDropDownAttributes to name the item callbacks.
 */
using System.Xml;
namespace SelraNia.Office.Common.RibbonCore
{
    public abstract class RibbonControl : RibbonComponent
    {
        /// <summary>
        /// RibbonOfficeMenu sets this to true just before writing each child, and RibbonMenu reads
        /// it to leave out its size attribute.
        /// </summary>
        private bool _isSubItem;
        public bool IsSubItem
        {
            get { return _isSubItem; }
            set
            {
                _isSubItem = value;
            }
        }

        public virtual bool Enabled
        {
            get { return this.PropertyStorage.Enabled; }
            set { this.PropertyStorage.Enabled = value; }
        }


        /// <summary>
        /// Read-only here; the value lives in PropertyStorage and is emitted by IdWriteXml.
        /// </summary>
        public string Id
        {
            get { return PropertyStorage.Id; }
        }

        public virtual bool Visible
        {
            get { return PropertyStorage.Visible; }
            set { PropertyStorage.Visible = value; }
        }

        protected RibbonControl(RibbonExtension re)
            : base(re)
        {
        }

        /// <summary>
        /// Attributes appear in the output in this call order.
        /// </summary>
        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            PropertyStorage.EnabledWriteXml(writer);            
            PropertyStorage.IdWriteXml(writer);
            PropertyStorage.ImageWriteXml(writer);
            PropertyStorage.LabelWriteXml(writer);
            PropertyStorage.KeyTipWriteXml(writer);
            PropertyStorage.ScreenTipWriteXml(writer);
            PropertyStorage.ShowImageWriteXml(writer);
            PropertyStorage.ShowLabelWriteXml(writer);
            PropertyStorage.SuperTipWriteXml(writer);            
            PropertyStorage.VisibleWriteXml(writer);
        }

        /// <summary>
        /// Each value is a literal callback name, not a stored property, so every control calling
        /// this points at the same named callbacks, e.g. onAction="OnAction".
        /// </summary>
        protected void WriteDropDownAttributes(XmlWriter writer)
        {
            WriteAttribute<string>(writer, "onAction", "OnAction");
            WriteAttribute<string>(writer, "getItemCount", "GetItemCount");
            WriteAttribute<string>(writer, "getItemID", "GetItemId");
            WriteAttribute<string>(writer, "getItemImage", "GetItemImage");
            WriteAttribute<string>(writer, "getItemLabel", "GetItemLabel");
            WriteAttribute<string>(writer, "getItemScreentip", "GetItemScreenTip");
            WriteAttribute<string>(writer, "getItemSupertip", "GetItemSuperTip");
            WriteAttribute<string>(writer, "getSelectedItemID", "GetSelectedItemID");
        }
    }
}
