/*
 * Adapts a core ribbon label for a backstage group. Visible, Label and Enabled are forwarded to
 * the core label. WrappedObject exposes the core label so a group can list it in its top or bottom
 * items.
 */
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.RibbonCore;
using SelraNia.Office.Common.CommandBar;
using Core = SelraNia.Office.Common.RibbonCore;

namespace SelraNia.Office.Common.Ribbon.Backstage
{
    public class BackstageLabel : BackstageControl, IBackstageLabel
    {
        #region Internal Vars

        private readonly Core.RibbonLabel _label;

        #endregion Internal Vars

        #region Constructor

        public BackstageLabel(IUIExtension ext)
            : base(ext)
        {
            // The cast throws InvalidCastException for IUIExtension types other than
            // RibbonUIExtension. The true flag is passed unchanged to the core label's
            // constructor.
            _label = new Core.RibbonLabel(((RibbonUIExtension)ext).RibbonExtension, true);
        }

        #endregion Constructor

        #region Visual Properties

        public override bool Visible
        {
            get { return _label.Visible; }
            set { _label.Visible = value; }
        }

        public override string Label
        {
            get { return _label.Label; }
            set { _label.Label = value; }
        }

        public override bool Enabled
        {
            get { return _label.Enabled; }
            set { _label.Enabled = value; }
        }

        public override RibbonComponent WrappedObject
        {
            get { return _label; }
        }

        #endregion Visual Properties
    }
}
