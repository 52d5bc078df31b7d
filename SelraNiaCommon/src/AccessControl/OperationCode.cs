/*
 * Bit flags for operations a principal may perform; values combine with bitwise OR and are tested
 * with AND.
 */
using System;

namespace SelraNia.Common.AccessControl
{
    [Flags]
    public enum OperationCode
    {
        /// <summary>
        /// Zero under [Flags], so it sets no bit and HasFlag(CreateActionMail) is true for every
        /// value.
        /// </summary>
        CreateActionMail = 0x0000,
        CreateQuickDoc = 0x0001,
        CreateActionDoc = 0x0002,
        CreateType = 0x0004,
        CreateSearch = 0x0008,
        CreateReport = 0x0010,
        CreateAdminSearch = 0x0020,
        AllowMossAnalysis = 0x0040,
        ManageLicenses = 0x0080,
        ManageUsers = 0x0100,
        ManageSettings = 0x0200,
        /// <summary>
        /// Bit 0x0400 is skipped; no member uses it.
        /// </summary>
        ManageUpdates = 0x0800,
        Impersonate = 0x1000,
        AllowWebAccess = 0x2000,
        AllowExcel = 0x4000,
        AllowReportingService = 0x8000,
        UpdateType = 0x00010000,
        //Relevant to the new ribbon only:
        CreateActionMailNew = 0x00020000
    }
}
