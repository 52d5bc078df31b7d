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

        public static SetupInfo FromUpdateInfo(UpdateInfo info)
        {
            return new SetupInfo { Version = info.Version, CodeName = info.CodeName };
        }
    }
}
