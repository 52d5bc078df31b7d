/*
 * Rich text editor contract with plain and rich text, fore colour, font, and Enter and Leave focus
 * events.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common;
using SelraNia.Common.BestPractice;

namespace SelraNia.Client.Common.View
{
    public interface IRichTextEditor
    {        
        string RichText { get; set; }
        string Text { get; set; }
        Color ForeColor { get; set; }
        Font Font { get; set; }

        event EventHandler Enter;
        event EventHandler Leave;
    }

}
