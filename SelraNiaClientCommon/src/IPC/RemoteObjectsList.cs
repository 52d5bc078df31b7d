/*
 * Singleton registry that maps a Type to one object. The dictionary is static, so every caller
 * going through Instance shares the same entries.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Logging;
using System.Runtime.Remoting;

namespace SelraNia.Client.Common.IPC
{
    public class RemoteObjectsList
    {
        private static IDictionary<Type, object> objects = new Dictionary<Type, object>();
        private static readonly RemoteObjectsList instance = new RemoteObjectsList();

        /// <summary>
        /// Create private instance to prevent from creating public one
        /// </summary>
        private RemoteObjectsList()
        {
        }

        #region Public methods

        public static RemoteObjectsList Instance
        {get {return instance;}}

        public void RegisterRemoteObject(Type type, object obj)
        {
            // A null obj is passed to ExceptionHelper before any dictionary access.
            if(null == obj)
                ExceptionHelper.ThrowIfArgumentNull(obj, "obj");
            // Each type can be registered once; a second registration throws instead of replacing
            // the first.
            if(objects.ContainsKey(type))
                throw new RemotingException(String.Format("Remote type '{0}' already registered.", type.ToString()));

            objects.Add(type, obj);
        }

        public T GetRemoteObject<T>()
        {
            Type type = typeof(T);

            if(!objects.ContainsKey(type))
                throw new RemotingException(String.Format("Type '{0}' not found.", type.ToString()));

            // Lookup uses typeof(T) exactly, so an object registered under a base type is not
            // found through a derived type argument.
            return (T)objects[type];
        }

        #endregion
    }
}
