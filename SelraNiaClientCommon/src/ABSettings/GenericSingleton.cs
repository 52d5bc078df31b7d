using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace SelraNia.Client.Common.ABSettings
{
    /// <summary>
    /// This is a Wrapper Class, providing a Signleton for a Generic.
    /// But the Singleton can't store any COntent, it just Provides a Mehtods for Singleton Access to a Object....
    /// Whcih Shall merely Store the Instance.
    /// This is a gereneric utility, which makes it easy, to mark a Class a singleton, which doesn't has a second instance construct.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class GenericSingleton<T> where T : new()
    {
        /// <summary>
        /// Created once, when the closed generic type is first used, so each T gets exactly one
        /// instance, built by its parameterless constructor.
        /// </summary>
        private static T instance = new T();

        /// <summary>
        /// Protected so that only derived types can construct it, while Instance stays the only
        /// public way to reach the object.
        /// </summary>
        protected GenericSingleton()
        {
        }

        /// <summary>
        /// What this does is simply Gets the Single Content, Which is the Singleton Constant....
        /// AND WE call this METHOD to actually serve the INSTANCE
        /// </summary>

        [DebuggerNonUserCode, XmlIgnore]
        public static T Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
