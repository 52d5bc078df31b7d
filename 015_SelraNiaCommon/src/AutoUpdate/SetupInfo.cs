using System;

namespace SelraNia.Common.AutoUpdate
{
    /// <summary>
    /// The setup an update installs: its version and the code name it is logged under.
    /// </summary>
    [Serializable]
    public class SetupInfo : InfoBase<SetupInfo>
    {
        public string Version { get; set; }

        public string CodeName { get; set; }
    }
}
