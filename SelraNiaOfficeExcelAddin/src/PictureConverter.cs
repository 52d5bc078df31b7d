/*
 * Subclasses AxHost only to reach its protected static helpers that convert between System.Drawing
 * images and COM IPictureDisp; the private constructor keeps it from being instantiated.
 */
using System.Windows.Forms;
using stdole;
using System.Drawing;

internal class PictureConverter : AxHost
{
    private PictureConverter()
        : base(string.Empty)
    { }

    public static IPictureDisp ImageToPictureDisp(Image image)
    {
        return (IPictureDisp)GetIPictureDispFromPicture(image);
    }
    public static IPictureDisp IconToPictureDisp(Icon icon)
    {
        // An icon is first turned into a bitmap and then converted like any other image.
        return PictureConverter.ImageToPictureDisp(icon.ToBitmap());
    }

    public static Image PictureDispToImage(IPictureDisp picture)
    {
        return AxHost.GetPictureFromIPicture(picture);
    }
}
