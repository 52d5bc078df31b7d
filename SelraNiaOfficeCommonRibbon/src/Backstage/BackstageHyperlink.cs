/*
 * Adapts a core ribbon hyperlink for use inside a backstage group. The core link is built from the
 * extension's RibbonExtension. Visible, Label, Enabled and Target pass straight through to it.
 * WrappedObject returns the core link so a group can add it to its top or bottom items.
 */
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.RibbonCore;
using Core = SelraNia.Office.Common.RibbonCore;

namespace SelraNia.Office.Common.Ribbon.Backstage
{
    public class BackstageHyperlink : BackstageControl, IBackstageHyperlink
    {
        #region Internal Vars

        private readonly Core.RibbonHyperlink _link;

        #endregion Internal Vars

        #region Constructor

        public BackstageHyperlink(CommandBar.IUIExtension ext) : base(ext)
        {
            // Requires a RibbonUIExtension. Any other IUIExtension makes this cast throw
            // InvalidCastException.
            _link = new RibbonHyperlink(((RibbonUIExtension)ext).RibbonExtension);
        }

        #endregion Constructor

        #region Visual Properties

        public override bool Visible
        {
            get { return _link.Visible; }
            set { _link.Visible = value; }
        }

        public override string Label
        {
            get { return _link.Label; }
            set { _link.Label = value; }
        }

        public override bool Enabled
        {
            get { return _link.Enabled; }
            set { _link.Enabled = value; }
        }

        public override RibbonComponent WrappedObject
        {
            get { return _link; }
        }

        #endregion Visual Properties

        #region Exclusive Properties

        /// <summary>
        /// The link target lives only on the core hyperlink. Reads return whatever was last written
        /// there.
        /// </summary>
        public string Target
        {
            get { return _link.Target; }
            set { _link.Target = value; }
        }

        #endregion Exclusive Properties
    }
}
