namespace SelraNia.Office.Common.Toolbar
{
    using System.Drawing;
    using System.Windows.Forms;

    using stdole;

    /// <summary>
    /// IPictureDisp to Image converter class.
    /// </summary>
    internal static class IPictureDispHelper
    {

        /// <summary>
        /// Converts an Image to an IPictureDisp.
        /// </summary>
        /// <param name="image">Image to convert.</param>
        /// <returns>An IPictureDisp.</returns>
        public static IPictureDisp ConvertImageToIPictureDisp(Image image)
        {
            // Conversion goes through AxHost because its converters are protected and only
            // reachable from a derived class.
            return AxHostExposer.ConvertImageToIPictureDisp(image);
        }

        /// <summary>
        /// Converts an IPictureDisp to an Image.
        /// </summary>
        /// <param name="image">IPictureDisp to convert.</param>
        /// <returns>An Image.</returns>
        public static Image ConvertIPictureDispToImage(IPictureDisp image)
        {
            return AxHostExposer.ConvertIPictureDispToImage(image);
        }

        /// <summary>
        /// The AxHost class converts between the IPictureDisp (ActiveX wrapper object) class and
        /// the .NET Framework’s Image class. The conversion methods of the AxHost class are declared
        /// as protected but static. They can be called by any object that derives from AxHost.
        /// </summary>
        private class AxHostExposer : AxHost
        {
            /// <summary>
            /// AxHost needs a class id argument; the instance is never created, only the static
            /// converters are used.
            /// </summary>
            public AxHostExposer() : base(null) {}

            public static IPictureDisp ConvertImageToIPictureDisp(Image image)
            {
                // GetIPictureDispFromPicture returns object, so the result is cast to the COM
                // IPictureDisp interface Office expects.
                return (IPictureDisp)GetIPictureDispFromPicture(image);
            }

            public static Image ConvertIPictureDispToImage(IPictureDisp image)
            {
                return GetPictureFromIPictureDisp(image);
            }
        }
    }
}
