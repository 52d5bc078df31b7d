/*
 * Backstage button that reuses RibbonButton's property storage but writes its own attribute set,
 * including an isDefinitive flag. It also implements ICommandBarComponent so it can stand where a
 * command bar component is expected. Every member of that interface except ObjectID and
 * CommandCode throws NotSupportedException.
 */
using System;
using System.Xml;
using SelraNia.Client.Common.Utils;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.RibbonCore.Backstage
{
    public class RibbonBackstageButton : RibbonButton, ICommandBarComponent
    {
        public RibbonBackstageButton(RibbonExtension re) : base(re)
        {    
        }

        /// <summary>
        /// Written on every serialization as the literal text true or false and never omitted, so
        /// the default false still produces isDefinitive="false".
        /// </summary>
        public bool IsDefinitive { get; set; }

        /// <summary>
        /// The PropertyStorage writers are called here without conditions, in a fixed order, and
        /// isDefinitive sits between the click callback and the enabled state.
        /// </summary>
        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            PropertyStorage.IdWriteXml(writer);
            PropertyStorage.ScreenTipWriteXml(writer);
            PropertyStorage.SuperTipWriteXml(writer);
            PropertyStorage.ButtonClickWriteXml(writer);
            
            writer.WriteAttributeString("isDefinitive", IsDefinitive ? "true" : "false");
            
            PropertyStorage.EnabledWriteXml(writer);
            PropertyStorage.LabelWriteXml(writer);
            PropertyStorage.VisibleWriteXml(writer);
            PropertyStorage.KeyTipWriteXml(writer);
            PropertyStorage.ImageWriteXml(writer);
        }

        #region ICommandBarComponent Members

        public ICommandBar ParentCommandBar
        {
            get { throw new NotSupportedException(); }
        }

        public bool AppearsOnlyInMenu
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public void LoadProperties(ComponentProperties cp)
        {
            throw new NotSupportedException();
        }

        public bool SupportsShortcutKeys
        {
            get { throw new NotSupportedException(); }
        }

        public KeyStroke ShortcutKey
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void KeyboardEventHandler(object sender, KeyboardHookCancelledEventArgs e)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Plain auto properties, the only interface members that hold a value; both start as null.
        /// </summary>
        public string ObjectID { get; set; }
        public string CommandCode { get; set; }

        #endregion
    }
}
