/*
 * Message-less serializable exception whose type alone signals that the user changed.
 */
using System;

namespace SelraNia.Client.Common.View
{
    [Serializable]
    public class UserChangedException : Exception
    {
        public UserChangedException() : base()
        { }
    }
}
