/*
 * Base view contract raising both WinForms FormClosed and a ViewClosed event carrying
 * EntityViewDetails.
 */
using System;
using System.Windows.Forms;

namespace SelraNia.Client.Common.View
{
    public interface IView
    {
        event FormClosedEventHandler FormClosed;
        event EventHandler<EventArgs<EntityViewDetails>> ViewClosed; 
    }
}
