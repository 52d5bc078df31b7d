/*
 * Editing preferences dialog that exposes each option as a read-write property, including
 * available format pairs and the selected format, along with ChangesMade and its window as an
 * IWin32Window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SelraNia.Client.Common.View
{
    public interface IEditingPrefrencesDialog
    {
        List<KeyValuePair<String, String>> AvailableFormats { get; set; }

        Boolean IsUserListVertical { get; set; }

        String SelectedFormat { get; set; }

        Boolean ShowCustomFields { get; set; }

        Boolean UseScratchPad { get; set; }

        Boolean ValidateItemsOnSave { get; set; }

        Boolean ChangesMade { get; set; }

        IWin32Window WindowHandle { get; }
    }
}
