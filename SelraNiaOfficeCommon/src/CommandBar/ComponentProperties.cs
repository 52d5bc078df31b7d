using System.Drawing;
using SelraNia.Client.Common.Utils;

namespace SelraNia.Office.Common.CommandBar
{
    /// <summary>
    /// Size of a control. Large is the default; a command bar shows every control small.
    /// </summary>
    public enum ControlSize
    {
        Large,
        Normal,
        Small,
        cbsSmall = Small
    }

    /// <summary>
    /// Where a control is shown.
    /// </summary>
    public enum DisplayLocation
    {
        /// <summary>On the command bar (a toolbar also mirrors it in the add-in's menu).</summary>
        CommandBar,
        /// <summary>Only in the add-in's menu.</summary>
        Menu,
        /// <summary>In the Office 2007 Office button menu.</summary>
        OfficeMenu,
        /// <summary>Where the host has a backstage, there first.</summary>
        OverflowOnlyBackstageFirst
    }

    /// <summary>
    /// The properties a control is created with. A null property leaves the control's own value.
    /// </summary>
    public class ComponentProperties
    {
        public string Label { get; set; }

        public string Title { get; set; }

        public string ButtonLabel { get; set; }

        public string DropDownLabel { get; set; }

        public string Description { get; set; }

        public string ScreenTip { get; set; }

        public string SuperTip { get; set; }

        public Image Image { get; set; }

        public Image MaskImage { get; set; }

        public ControlSize Size { get; set; }

        public DisplayLocation DisplayLocation { get; set; }

        public KeyStroke ShortcutKey { get; set; }

        public bool IsChecked { get; set; }

        /// <summary>
        /// Gets/sets whether a toolbar button shows its label beside its image; null means it does.
        /// </summary>
        public bool? TB_ShowLabel { get; set; }

        public static ComponentProperties Create(string label)
        {
            return new ComponentProperties { Label = label };
        }

        public static ComponentProperties Create(string label, ControlSize size)
        {
            return new ComponentProperties { Label = label, Size = size };
        }
    }
}
