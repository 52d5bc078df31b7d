/*
 * Returns true when %WINDIR%\Sysnative exists, which Windows exposes only to 32-bit processes on
 * 64-bit systems.
 */
using System;
using System.IO;

namespace SelraNia.Common.Helpers
{
    public static class WOW64Helper
    {
        public static bool IsWOW64Application()
        {
            string winDir = Environment.ExpandEnvironmentVariables(@"%WINDIR%\Sysnative");
            return Directory.Exists(winDir);
        }
    }
}
