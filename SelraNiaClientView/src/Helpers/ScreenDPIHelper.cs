using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.View.Helpers
{
    /// <summary>
    /// Helper class for handling screen's DPI
    /// </summary>
    public static class ScreenDPIHelper
    {
        /// <summary>
        /// Win Standard DPI value
        /// </summary>
        public const int STANDARD_DPI = 96;

        /// <summary>
        /// Return the ratio between Screen DPI and the Standard DPI of the Windows
        /// </summary>
        /// <param name="graphics">Context for Screen resolutions</param>
        /// <returns>Vertical DPI ratio</returns>
        public static float GetVerticalDPIRatio(Graphics graphics)
        {
            // Float division, so 120 DPI gives 1.25 rather than an integer-truncated 1.
            return graphics.DpiY / STANDARD_DPI;
        }

        /// <summary>
        /// Return the reajustment of a height in respect to the current screen's DPI
        /// </summary>
        /// <param name="graphics">Context for Screen resolutions</param>
        /// <param name="currentHeight">Height to be reajusted</param>
        /// <returns>Result Height</returns>
        public static int ScaleHeight(Graphics graphics, int currentHeight)
        {
            // Convert.ToInt32 rounds to the nearest even on .5, e.g. height 30 at 120 DPI gives
            // 37.5 and becomes 38, while 26 at 1.25 gives 32.5 and becomes 32.
            return Convert.ToInt32 ((Convert.ToSingle(currentHeight) * ScreenDPIHelper.GetVerticalDPIRatio(graphics)));
        }

        /// <summary>
        /// Check if the Screen has a Custom DPI different than Win Standard
        /// </summary>
        /// <param name="graphics">Context for Screen resolutions</param>
        /// <returns>Custom DPI indication</returns>
        public static bool IsCustomDPI(Graphics graphics)
        {
            // Compares only the vertical DPI; a horizontal-only difference is not reported.
            return graphics.DpiY != STANDARD_DPI;
        }
    }
}
