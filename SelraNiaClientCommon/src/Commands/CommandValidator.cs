using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.Commands
{
    /// <summary>
    /// Checks a command against the connection mode. Any mode not listed here passes without a
    /// check.
    /// </summary>
    public class CommandValidator
    {
        /// <summary>
        ///  Validates the command under the specified connection mode
        /// </summary>
        /// <param name="mode">The connection mode</param>
        /// <param name="c">The command</param>
        public void Validate(ClientConnectionMode mode, UserCommand c)
        {
            switch (mode)
            {
                case ClientConnectionMode.Online:
                    ValidateOnlineMode(c);
                    break;
                case ClientConnectionMode.Offline:
                    ValidateOfflineMode(c);
                    break;
                case ClientConnectionMode.AccessDenied:
                    ValidateAccessDeniedMode(c);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Validates the specified command under Online mode
        /// </summary>
        /// <param name="c">The command to validate</param>
        private void ValidateOnlineMode(UserCommand c)
        {
            // In Online mode no commands are unavailable.
        }

        /// <summary>
        /// Validates the specified command under Offline mode
        /// </summary>
        /// <param name="c">The command to validate</param>
        private void ValidateOfflineMode(UserCommand c)
        {
            // No case throws, so every command currently passes in Offline mode.
            switch (c)
            {
                case UserCommand.File_Export:
                case UserCommand.File_Import:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Validates the specified command under AccessDenied mode
        /// </summary>
        /// <param name="c">The command to validate</param>
        private void ValidateAccessDeniedMode(UserCommand c)
        {
            // AccessDenied uses the same rules as Offline.
            ValidateOfflineMode(c);
        }
    }
}
