/*
 * A serializable reason a command cannot run; ClientOffline is its only value and also its
 * default.
 */
using System;

namespace SelraNia.Client.Common.Commands
{
    [Serializable]
    public enum CommandUnavailableReason
    {
        ClientOffline,
    }
}
