/*
 * Describes a menu that is either written out in full or, when Dynamic, written as a dynamicMenu
 * whose children are supplied on demand. For a dynamic menu, the static XML names a GetContent
 * callback, which RegisterCallbacks adds to the extension. When that callback runs, it raises
 * ItemsLoading so handlers can fill the menu. It then builds a standalone menu element holding the
 * item size and the children, and returns it as a string.
 */
using System;
using System.Xml;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.RibbonCore
{
    public sealed class RibbonMenu : RibbonContainerControl
    {
        public bool Dynamic
        {
            get { return _dynamic; }
            set
            {
                PropertyStorage.SetStaticValue(ref _dynamic, value);
            }
        }

        private bool _dynamic;

        public RibbonMenu(RibbonExtension manager)
            : base(manager)
        {
        }

        public event EventHandler<RibbonControlEventArgs> ItemsLoading;

        /// <summary>
        /// Returns an empty string when the component is not a RibbonMenu. Handlers run before the
        /// XML is built, so items they add are included in the result.
        /// </summary>
        private static object GetContentCallback(BaseRibbonComponent component, object[] args)
        {
            RibbonMenu menu = component as RibbonMenu;

            if (menu == null)
            {
                return string.Empty;
            }

            // Copied to a local before the null check so the handler list cannot change between
            // the check and the call.
            var eh = menu.ItemsLoading;
            if (eh != null)
            {
                IRibbonControl control = RibbonMethodInfo.GetParameter<IRibbonControl>(args, 0);
                eh(menu, new RibbonControlEventArgs(control));
            }

            // The writer targets a StringBuilder and omits the XML declaration, so the result is a
            // bare element string.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = System.Text.Encoding.UTF8;
            settings.OmitXmlDeclaration = true;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                // The root carries the extension's namespace; apart from item size, no attributes
                // such as id are written into this returned content.
                writer.WriteStartElement("menu", component.RibbonExtension.XmlNamespace);
                menu.PropertyStorage.ItemSizeWriteXml(writer);
                menu.WriteXmlChildElements(writer);
                menu.WriteXmlElementEnd(writer);
                writer.Flush();
            }
            return sb.ToString();
        }

        internal static void RegisterCallbacks(RibbonExtension manager)
        {
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(manager, "GetContent", GetContentCallback));
        }

        /// <summary>
        /// Overrides the general write so a dynamic menu gets its attributes but no children; its
        /// children come from GetContentCallback instead.
        /// </summary>
        internal override void WriteXml(XmlWriter writer)
        {
            WriteXmlElementStart(writer);
            WriteXmlAttributes(writer);
            if (!Dynamic)
            {
                WriteXmlChildElements(writer);
            }
            WriteXmlElementEnd(writer);
        }

        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            PropertyStorage.PositionWriteXml(writer);
            // A menu written as a sub-item, for example inside RibbonOfficeMenu, omits its size.
            if (!IsSubItem)
            {
                PropertyStorage.SizeWriteXml(writer);
            }
            // A dynamic menu gets the callback name in place of title and item size; item size is
            // written later, in the content GetContentCallback returns.
            if (Dynamic)
            {
                writer.WriteAttributeString("getContent", "GetContent");
            }
            else
            {
                PropertyStorage.TitleWriteXml(writer);
                PropertyStorage.ItemSizeWriteXml(writer);
            }
            PropertyStorage.DescriptionWriteXml(writer);
        }

        internal override void WriteXmlElementStart(XmlWriter writer)
        {
            if (Dynamic)
            {
                writer.WriteStartElement("dynamicMenu");
            }
            else
            {
                writer.WriteStartElement("menu");
            }
        }
    }
}
