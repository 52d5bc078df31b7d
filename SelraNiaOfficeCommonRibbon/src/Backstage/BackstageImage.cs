/*
 * Adapts a core ribbon image control for a backstage group. Visible, Enabled and Image pass
 * through to the core control. WrappedObject returns it so a group can place it in its item lists.
 * The constructor takes a RibbonUIExtension directly, so no cast is needed to reach
 * RibbonExtension.
 */
using System.Drawing;
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.RibbonCore;
using Core = SelraNia.Office.Common.RibbonCore;

namespace SelraNia.Office.Common.Ribbon.Backstage
{
    public class BackstageImage : BackstageControl, IBackstageImage
    {
        #region Internal Vars

        private readonly Core.RibbonImageControl _image;

        #endregion Internal Vars

        #region Constructor

        public BackstageImage(RibbonUIExtension ext) :
            base(ext)
        {
            _image = new Core.RibbonImageControl(ext.RibbonExtension);
        }

        #endregion Constructor

        #region Visual Properties

        public override bool Visible
        {
            get { return _image.Visible; }
            set { _image.Visible = value; }
        }

        public override string Label
        {
            get { return null; }
            set { throw new System.NotImplementedException(); }
        }

        public override bool Enabled
        {
            get { return _image.Enabled; }
            set { _image.Enabled = value; }
        }

        public override RibbonComponent WrappedObject
        {
            get { return _image; }
        }

        #endregion Visual Properties

        #region Exclusive Properties

        /// <summary>
        /// The image is held by the core control, not by this wrapper. A read returns whatever the
        /// core control currently has.
        /// </summary>
        public Image Image
        {
            get { return _image.Image; }
            set { _image.Image = value; }
        }

        #endregion Exclusive Properties
    }
}
