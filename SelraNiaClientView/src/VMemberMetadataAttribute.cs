using System;

namespace SelraNia.Client.View
{
    /// <summary>
    /// Where a view member runs.
    /// </summary>
    public enum VMemberTypeEnum
    {
        /// <summary>
        /// The member works on the view itself and calls no service.
        /// </summary>
        Local
    }

    /// <summary>
    /// Marks a view member with where it runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = true)]
    public sealed class VMemberMetadataAttribute : Attribute
    {
        public VMemberMetadataAttribute(VMemberTypeEnum memberType)
        {
            MemberType = memberType;
        }

        public VMemberTypeEnum MemberType { get; private set; }
    }
}
