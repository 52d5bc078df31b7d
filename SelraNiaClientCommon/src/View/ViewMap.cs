/*
 * Registers factory delegates per view interface and ViewType, and hands out views built by them.
 * Most entity views may come from a queue of up to seven views made in advance by the
 * IEntityView/Outlook factory, so that factory must be registered before the pool is created or
 * refilled. A change of UI culture empties the pool.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SelraNia.Client.Common.View.QADE;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.View
{
    public static class ViewMap
    {
        public delegate IView CreateViewDelegate();

        // setup these types
        private static readonly Type Type_Of_IQADEView = typeof(IQADEView);
        private static readonly Type Type_Of_IEmailView = typeof(IEmailView);
        private static readonly Type Type_Of_IEditUpdatesView = typeof(IEditUpdatesView);

        /// <summary>
        /// Maps interface type to ViewType to factory. SetImplementation writes it, and GetView and
        /// RefillViewPool read it; both throw KeyNotFoundException for a pair that was never
        /// registered.
        /// </summary>
        private static Dictionary<Type, Dictionary<ViewType, CreateViewDelegate>> typesMap;
        private static Queue<IEntityView> s_viewsPool;

        /// <summary>
        /// The UI culture the pooled views were built under; a different culture at refill time
        /// discards the pool.
        /// </summary>
        private static System.Globalization.CultureInfo _sCultureInfo = null;

        private const int Max_ViewPool_Count = 7;

        public static bool AllowReplace { get; set; } = false;

        static ViewMap()
        {
            s_viewsPool = new Queue<IEntityView>(Max_ViewPool_Count);
            typesMap = new Dictionary<Type, Dictionary<ViewType, CreateViewDelegate>>();
        }

        public static void CreateViewPool()
        {
            Log.ClientLog.Debug("====> CreateViewPool starting ...");
            LoggingTimer timer = new LoggingTimer();
            RefillViewPool(2);
            Log.ClientLog.Debug(timer.End("====> CreateViewPool finished"));


        }

        /// <summary>
        /// Adds at most viewCount views and never goes past seven. For example, with six views
        /// pooled and viewCount 3, one view is added and the loop breaks. A viewCount of zero or
        /// less adds none.
        /// </summary>
        public static void RefillViewPool(int viewCount)
        {
            if (_sCultureInfo == null)
            {
                _sCultureInfo = Thread.CurrentThread.CurrentUICulture;
            }
            if (!_sCultureInfo.Equals(Thread.CurrentThread.CurrentUICulture))
            {
                _sCultureInfo = Thread.CurrentThread.CurrentUICulture;
                CleanViewPool();
            }

            if (ViewPoolFull)
            {
                return;
            }

            var createDelegate = typesMap[typeof(IEntityView)][ViewType.Outlook];

            for (int i = 0; i < viewCount; i++)
            {
                IEntityView view = (IEntityView)createDelegate();
                s_viewsPool.Enqueue(view);
                if (ViewPoolFull)
                {
                    break;
                }
            }
        }

        public static void CleanViewPool()
        {
            s_viewsPool = new Queue<IEntityView>(Max_ViewPool_Count);
        }

        public static void ResetViewPool()
        {
            s_viewsPool = new Queue<IEntityView>(Max_ViewPool_Count);
            //we need one view in view pool immediately
            RefillViewPool(1);
        }

        /// <summary>
        /// Equality is enough here because refilling stops at exactly seven.
        /// </summary>
        public static bool ViewPoolFull => s_viewsPool.Count == Max_ViewPool_Count;


        /// <summary>
        /// The delegate's declared return type must be assignable from T. A lambda typed as
        /// CreateViewDelegate returns IView, so any T deriving from IView passes. A second mapping
        /// for the same pair throws unless AllowReplace is set, in which case the new delegate
        /// replaces the old one.
        /// </summary>
        public static void SetImplementation<T>(ViewType viewType, CreateViewDelegate viewDelegate)
        {
            var type = typeof(T);
            var resultType = viewDelegate.Method.ReturnType;

            if (!resultType.IsAssignableFrom(type))
            {
                throw new InvalidOperationException(string.Format("'{0}' isn't assignable from '{1}'.", resultType, type));
            }

            if (!AllowReplace && typesMap.ContainsKey(type) && typesMap[type].ContainsKey(viewType))
            {
                var c = typesMap[type][viewType];
                throw new InvalidOperationException(string.Format("Type '{0}' has already been mapped to implementation.", type));
            }

            if (!typesMap.ContainsKey(type))
            {
                typesMap[type] = new Dictionary<ViewType, CreateViewDelegate>();
            }
            typesMap[type][viewType] = viewDelegate;
        }

        public static T GetView<T>(ViewType type) where T : IView
        {
            LoggingTimer timer = new LoggingTimer();
            T view = default(T);
            var interfaceType = typeof(T);

            var createDelegate = typesMap[interfaceType][type];

            // These three interfaces always get a new instance and never use the pool.
            if (interfaceType == Type_Of_IQADEView
                || interfaceType == Type_Of_IEmailView || interfaceType == Type_Of_IEditUpdatesView)
            {
                view = (T)CreateInstance(createDelegate);
            }
            else if (s_viewsPool.Count == 0 || type == ViewType.Word)
            {
                // Word views also get a new instance, as does any request made when the pool is
                // empty.
                view = (T)CreateInstance(createDelegate);
            }
            else
            {
                // Otherwise a pooled view built by the IEntityView/Outlook factory is dequeued and
                // cast to T. The pool is not refilled here.
                view = (T)s_viewsPool.Dequeue();
            }
            Log.ClientLog.Debug(timer.End("======= GetView finished. ViewPool.Count = " + s_viewsPool.Count));
            return view;
        }

        /// <summary>
        /// Entity views get RtlOnStartUp from the current UI culture's right-to-left flag; other
        /// views are returned as they were created.
        /// </summary>
        private static IView CreateInstance(CreateViewDelegate viewDelegate)
        {
            IView view = viewDelegate();
            IEntityView entityView = view as IEntityView;
            if (entityView != null)
            {
                entityView.RtlOnStartUp = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;
            }
            return view;
        }
    }
}
