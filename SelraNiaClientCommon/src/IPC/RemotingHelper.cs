/*
 * Keeps a map from a type to the URL of its remote object and hands out proxies for it. AddObject
 * stores the first URL given for a type. GetObject asks ActivatorWrapper for a new proxy on each
 * call. ReleaseAllObjects empties the map, so GetObject throws a RemotingException until the types
 * are added again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.IPC
{
    public static class RemotingHelper
    {
        private static IDictionary<Type, WellKnownClientTypeEntry> wellKnownTypes = new Dictionary<Type, WellKnownClientTypeEntry>();
        private static ActivatorWrapper activator;

        /// <summary>
        /// Creates the default ActivatorWrapper the first time it is needed.
        /// </summary>
        private static ActivatorWrapper ActivatorHelper
        {
            get
            {
                if (null == activator)
                    activator = new ActivatorWrapper();
                return activator;
            }
            set { activator = value; }
        }

        #region Public methods

        public static void AddObject(Type baseType, object obj, string objectUrl)
        {
            ExceptionHelper.ThrowIfArgumentNull(obj, "obj");
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(objectUrl, "objectUrl");

            lock(wellKnownTypes)
            {
                // A later AddObject for the same type is ignored, so the first URL stays in
                // effect.
                if (!wellKnownTypes.ContainsKey(baseType))
                {
                    wellKnownTypes.Add(baseType, new WellKnownClientTypeEntry(baseType, objectUrl));
                }
            }
        }

        public static T GetObject<T>()
        {
            Type type = typeof(T);
            if (!wellKnownTypes.ContainsKey(type))
            {
                // Thrown when the type was never added, or after ReleaseAllObjects.
                throw new RemotingException(String.Format("Type '{0}' not found", type.ToString()));
            }
            WellKnownClientTypeEntry tEntry = wellKnownTypes[type];

            // Activator.GetObject returns a proxy for the URL; the remote server is contacted only
            // when a member of the proxy is used.
            return ActivatorHelper.GetObject<T>(tEntry.ObjectUrl);
        }

        public static void ReleaseAllObjects()
        {
            lock (wellKnownTypes)
            {
                wellKnownTypes.Clear();
            }
        }

        #endregion
    }
}
