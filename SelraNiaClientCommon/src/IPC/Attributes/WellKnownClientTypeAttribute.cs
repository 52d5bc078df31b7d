/*
 * Attribute that attaches a single object URI to a class, struct or interface; AllowMultiple is
 * false, so a type carries at most one.
 */
using System;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.IPC.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false)]
    public class WellKnownClientTypeAttribute : Attribute
    {
        private string objectUri;

        public WellKnownClientTypeAttribute(string objectUri)
        {
            // The URI goes through the ExceptionHelper check before it is stored; after that it
            // never changes.
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(objectUri, "objectUri");
            this.objectUri = objectUri;
        }

        public string ObjectUri { get { return objectUri; } }
    }
}
