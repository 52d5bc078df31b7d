/*
 * Loads and saves print options through PrintOptionsStorage, wrapping any storage exception in one
 * with a fixed message and the original as the inner exception.
 */
using SelraNia.Common.DocPreview;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Logic.Print
{
    internal static class PrintOptionsManager
    {
        public static T Load<T>() 
            where T : PrintOptions, new()
        {
            T options;

            try
            {
                options = PrintOptionsStorage.Load<T>(); 
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Error while trying to load print options.", ex);
            }
            
            // When nothing is stored, a new T is built and both update counts take the user's
            // TopDisplayedActivities setting; this default is not saved here.
            if (options == null)
            {
                options = new T();
                options.ItemNumUpdates = options.SubItemNumUpdates = ClientProxy.Instance.DelegateAgentAPI.GetUserSetting().TopDisplayedActivities;
            }

            return options;
        }

        public static void Save(PrintOptions printOptions)
        {
            try
            {
                PrintOptionsStorage.Save(printOptions);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Error while trying to save print options.", ex);
            }

        }
    }
}
