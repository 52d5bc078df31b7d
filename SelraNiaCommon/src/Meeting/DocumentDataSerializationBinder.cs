/*
 * Resolves the type named in a serialized stream during deserialization. It first tries the
 * assembly and type names exactly as stored. If that finds no type, it passes both names through
 * TypeResolver.GetNewTypeString with the executing assembly's version and tries again, returning
 * null if neither lookup succeeds.
 */
using SelraNia.Common.Helpers;
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace SelraNia.Common.Meeting
{
    public sealed class DocumentDataSerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (string.IsNullOrEmpty(assemblyName))
            {
                throw new ArgumentNullException("assemblyName");
            }
            if (string.IsNullOrEmpty(typeName))
            {
                throw new ArgumentNullException("typeName");
            }

            Type toReturn = null;
            // Any exception from the exact lookup is swallowed, so the versioned retry below still
            // runs.
            try
            {
                toReturn = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            }
            catch { }

            if (toReturn == null)
            {
                string targetVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                assemblyName = TypeResolver.GetNewTypeString(assemblyName, targetVersion);
                typeName = TypeResolver.GetNewTypeString(typeName, targetVersion);
                toReturn = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            }
            return toReturn;
        }
    }
}
