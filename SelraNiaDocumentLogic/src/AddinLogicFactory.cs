using System;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Common.Interfaces.Logics;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Provides an abstract factory pattern around the AddinLogic implementation class.
    /// </summary>
    public sealed class AddinLogicFactory
    {
        public AddinLogicFactory()
        {
        }

        /// <summary>
        /// Instantiates the AddinLogic object and returns its reference.
        /// </summary>
        /// <param name="hostExtender">The extender object of the host application.</param>
        /// <returns>The new instance of the AddinLogic object.</returns>
        public static IAddinLogic CreateAddinLogic(IHostExtender hostExtender)
        {
            // Any construction failure is wrapped in an ApplicationException that keeps the
            // original as its inner exception.
            try
            {
                return new AddinLogic(hostExtender);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error while creating an instance of the AddinLogic class.", ex);
            }
        }
    }
}
