using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents a custom field with link capability.
    /// </summary>
    public interface ICustomFieldLink
    {
        /// <summary>
        /// Gets a value indicating if the class requires data bind when InitLinks method is called.
        /// false for value that does not need to be calculated, for example it is calculated on DB level.
        /// </summary>
        bool RequiresDataBind 
        {
            // When false, InitLinks does not need to data bind first.
            get;
        }
    }
}
