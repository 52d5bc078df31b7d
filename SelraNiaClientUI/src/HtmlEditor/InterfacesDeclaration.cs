/*
 * Declares a COM-visible x/y point struct and three OLE close options, numbered 0 to 2.
 */
using System.Runtime.InteropServices;

namespace SelraNia.Client.UI.HtmlEditor
{
    [ComVisible(true)]
    public struct win32POINT
    {
        public int x;
        public int y;
    }

    public enum tagOLECLOSE
    {
        OLECLOSE_SAVEIFDIRTY,
        OLECLOSE_NOSAVE,
        OLECLOSE_PROMPTSAVE
    }
}
