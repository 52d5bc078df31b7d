/*
 * Abstract base for ribbon buttons. It declares the look and tooltip properties that each concrete
 * control maps onto its wrapped ribbon object. LoadProperties copies those properties from a
 * ComponentProperties bag, skipping any string or image that is null.
 */
using System.Drawing;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;

namespace SelraNia.Office.Common.Ribbon
{
    public abstract class BaseRibbonButton : BaseRibbonComponent
    {
        public BaseRibbonButton(IUIExtension ext, ICommandBar parent) : base(ext, parent) { }

        public abstract ControlSize Size { get; set; }
        public abstract Image Image { get; set; }
        public abstract Image MaskImage { get; set; }
        public abstract string Description { get; set; }
        public abstract string ScreenTip { get; set; }
        public abstract string SuperTip { get; set; }

        public override void LoadProperties(ComponentProperties cp)
        {
            base.LoadProperties(cp);

            // Size is copied even when unset, unlike the values below. Controls with a fixed size
            // ignore it.
            this.Size = cp.Size;

            if (cp.Label != null)
                this.Label = cp.Label;

            if (cp.Image != null)
            {
                this.Image = cp.Image;

                // A mask is applied only together with an image. A MaskImage supplied without an
                // Image is dropped.
                if (cp.MaskImage != null)
                    this.MaskImage = cp.MaskImage;
            }

            if (cp.Description != null)
                this.Description = cp.Description;

            if (cp.ScreenTip != null)
                this.ScreenTip = cp.ScreenTip;

            if (cp.SuperTip != null)
                this.SuperTip = cp.SuperTip;

            if (cp.ShortcutKey != null)
                this.ShortcutKey = cp.ShortcutKey;

            // Loading always leaves the control shown, whatever Visible was before.
            this.Visible = true;
        }
    }
}
