/*
 * Common base for ribbon elements that are backed by a RibbonPropertyStorage and can be redrawn.
 * Each instance gets a numeric id from a shared static counter and, if its extension already has
 * an OfficeRibbon, registers itself there so callbacks can find it. Layout suspension is a
 * counter: PerformLayout asks the ribbon UI to invalidate the control only while the count is
 * zero. ResumeLayout triggers PerformLayout when the last suspension ends, unless it is told not
 * to.
 */
using System;
using System.Threading;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.RibbonCore
{
    public abstract class RibbonComponent : BaseRibbonComponent, IDisposable
    {
        public const String ID_PREFIX = "__id";
        /// <summary>
        /// Sentinel returned for image callbacks when no image is available; callers compare it by
        /// reference.
        /// </summary>
        internal static readonly object NullImage;

        /// <summary>
        /// Shared by all instances and advanced with Interlocked, so ids stay distinct across
        /// threads; the first id handed out is 1.
        /// </summary>
        private static int currentObjectId;
        private int _layoutSuspendCount;
        private readonly int _objectId;
        private RibbonPropertyStorage _propertyStorage;
        private RibbonComponent _parent;

        internal RibbonPropertyStorage PropertyStorage
        {
            get { return _propertyStorage; }
            set { _propertyStorage = value; }
        }

        internal int LayoutSuspendCount
        {
            get { return _layoutSuspendCount; }
        }

        public override bool Enabled
        {
            get { return _propertyStorage.Enabled; }
            set { _propertyStorage.Enabled = value; }
        }

        public int ObjectId
        {
            get { return _objectId; }
        }

        public RibbonComponent Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public IRibbonUI RibbonUI
        {
            get
            {
                if (_ribbonExtension != null)
                {
                    return _ribbonExtension.RibbonUI;
                }
                return null;
            }
        }

        public object Tag
        {
            get { return _propertyStorage.Tag; }
            set { _propertyStorage.Tag = value; }
        }

        public new RibbonExtension RibbonExtension
        {
            get { return _ribbonExtension; }
        }

        /// <summary>
        /// This is the building block for RibbonXml. RibbonComponents are wrappers around
        /// the xml elements of the various ribbon controls since Ribbon uses a property "storage"
        /// based architecture to build Ribbon's specific properties are simply properties
        /// of the objects.
        /// </summary>
        static RibbonComponent()
        {
            NullImage = new Object();
        }

        protected RibbonComponent(RibbonExtension re)
            : base(re)
        {
            _objectId = GenerateObjectId();
            // The storage must exist before registration, because RegisterComponent keys on
            // PropertyStorage.Id.
            _propertyStorage = new RibbonPropertyStorage(this);
            _ribbonExtension = re;
            if (_ribbonExtension.OfficeRibbon != null)
            {
                //Automatically register ribbon component with the OfficeRibbon
                _ribbonExtension.OfficeRibbon.RegisterComponent(this);
            }
        }
    
        internal static int GenerateObjectId()
        {
            return Interlocked.Increment(ref currentObjectId);
        }
    
        public virtual void PerformLayout()
        {
            if (LayoutSuspendCount == 0)
            {
                IRibbonUI uiInvalidator = RibbonUI;
                if (uiInvalidator != null)
                {
                    uiInvalidator.InvalidateControl(_propertyStorage.Id);
                }
            }
        }

        public void ResumeLayout()
        {
            ResumeLayout(true);
        }

        /// <summary>
        /// Extra resumes at zero are ignored. For example, two SuspendLayout calls followed by one
        /// ResumeLayout leave the count at 1 and do no layout; a second ResumeLayout reaches 0 and
        /// calls PerformLayout.
        /// </summary>
        public void ResumeLayout(bool performLayout)
        {
            if (_layoutSuspendCount > 0)
            {
                _layoutSuspendCount--;
                if (performLayout && _layoutSuspendCount == 0)
                {
                    PerformLayout();
                }
            }
        }

        public void SuspendLayout()
        {
            _layoutSuspendCount++;
        }

        /// <summary>
        /// Ignores layout suspension and builds the id from ID_PREFIX and the object id instead of
        /// using PropertyStorage.Id; object 7 gives "__id7".
        /// </summary>
        public void Invalidate()
        {
            if (RibbonUI!= null)
            {
                RibbonUI.InvalidateControl(ID_PREFIX + _objectId);
            }
        }

        #region RibbonComponent explicit overrides

        /// <summary>
        /// Does nothing here; container and ribbon subclasses override it to dispose what they
        /// hold.
        /// </summary>
        public virtual void Dispose()
        {

        }

        #endregion

    }
}
