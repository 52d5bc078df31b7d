/*
 * Holds a culture and a UI culture as plain settable values; the class only stores them and does
 * not apply them to any thread.
 */
using System.Globalization;


namespace SelraNia.Client.Logic.Controllers
{
    public class ThreadArgs
    {
        CultureInfo currentCulture;
        CultureInfo currentUICulture;

        public CultureInfo CurrentCulture
        {
            get { return currentCulture; }
            set { currentCulture = value; }
        }
        public CultureInfo CurrentUICulture
        {
            get { return currentUICulture; }
            set { currentUICulture = value; }
        }
    }
}
