/*
 * Janus button preset as an address-book picker. It shows the address-book image on the right,
 * centred caption text, the Office 2007 style and a focus rectangle, and its constructor also sets
 * the position, name and size a designer would normally assign.
 */
using Janus.Windows.EditControls;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// Summary description for ABGalButton.
    /// </summary>
    public class ABGalButton : UIButton
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ABGalButton() 
        {
            this.HighlightActiveButton = false;
            this.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Right;
            // Fixed defaults: any form that sets Location, Name, Size or Text after construction
            // replaces them.
            this.Location = new System.Drawing.Point(451, 103);
            this.Name = "uiButton1";
            this.Size = new System.Drawing.Size(114, 23);
            this.Text = "GALButton";
            this.TextHorizontalAlignment = Janus.Windows.EditControls.TextAlignment.Center;
            this.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.Image = SelraNia.Client.Resources.Binaries.Resx.Images.AddressBook;
            this.ShowFocusRectangle = true;
        }
    }
}
