// Stands in for the shared enumerations of Janus.Windows.UI.
namespace Janus.Windows.UI
{
    public enum InheritableBoolean { Default, False, True }
    public enum VisualStyle { Standard, Office2003, Office2007, Office2010, OfficeXP, VS2005, VS2010 }
    public enum Appearance { Normal, Flat, Button }
}
