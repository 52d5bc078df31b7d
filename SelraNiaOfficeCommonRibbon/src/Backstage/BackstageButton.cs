/*
 * Adapts a core backstage button to the IBackstageButton interface. The constructor builds the
 * core button from the extension's RibbonExtension and subscribes to its Click. That click is
 * raised again as this object's Click, with a ClickEventArgs describing the control. Visible,
 * Label, Enabled, Image and IsDefinitive read and write straight through to the core button.
 * CoreButton exposes the core button so a group can attach it as its main button.
 */
using System;
using System.Drawing;
using SelraNia.Client.Common;
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.RibbonCore;
using Core = SelraNia.Office.Common.RibbonCore.Backstage;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.Ribbon.Backstage
{
    public class BackstageButton : BackstageControl, IBackstageButton
    {
        #region Internal Vars

        /// <summary>
        /// Core button created in the constructor and owned by this wrapper. Both WrappedObject and
        /// CoreButton return it.
        /// </summary>
        private readonly Core.RibbonBackstageButton _btn;

        #endregion Internal Vars

        #region Constructor

        public BackstageButton(IUIExtension ext)
            : base(ext)
        {
            // The extension must be a RibbonUIExtension. Otherwise this cast throws
            // InvalidCastException before any core object exists.
            _btn = new Core.RibbonBackstageButton(((RibbonUIExtension)ext).RibbonExtension);
            // Subscribing at construction ensures every click on the core button reaches Btn_Click
            // for as long as this wrapper holds it.
            _btn.Click += Btn_Click;
        }

        #endregion Constructor

        #region Events

        public event EventHandler<ClickEventArgs> Click;

        #endregion Events

        public ControlSize Size
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string Description
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        private void Btn_Click(object sender, RibbonControlEventArgs e)
        {
            // With no subscribers the core click is dropped. Otherwise handlers receive this
            // wrapper as sender and the core control wrapped in RibbonControlInfo, not the core
            // sender.
            if (Click != null)
            {
                Click(this, new ClickEventArgs(new RibbonControlInfo(e.Control)));
            }
        }

        #region Visual Properties

        public override bool Visible
        {
            get { return _btn.Visible; }
            set { _btn.Visible = value; }
        }

        public override string Label
        {
            get { return _btn.Label; }
            set { _btn.Label = value; }
        }

        public override bool Enabled
        {
            get { return _btn.Enabled; }
            set { _btn.Enabled = value; }
        }

        public override RibbonComponent WrappedObject
        {
            get { return _btn; }
        }

        public Core.RibbonBackstageButton CoreButton
        {
            get
            {
                // WrappedObject always returns _btn, so this cast cannot fail. It gives callers
                // the core type without a cast of their own.
                return (Core.RibbonBackstageButton) WrappedObject;
            }
        }

        public Image Image
        {
            get
            {
                return _btn.Image;
            }
            set
            {
                _btn.Image = value;
            }
        }

        public Image MaskImage
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string ScreenTip
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string SuperTip
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool SaveSelection
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool IsDefinitive
        {
            get
            {
                // Passed straight to the core button; this wrapper keeps no copy of the flag.
                return _btn.IsDefinitive;
            }
            set
            {
                _btn.IsDefinitive = value;
            }
        }

        #endregion  Visual Properties
    }
}
