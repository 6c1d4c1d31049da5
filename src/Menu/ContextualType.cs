/*
 * Bit flags describing the context of a sheet or selection. Values combine with bitwise OR, so
 * EpmReport | CanLock gives 65.
 */
namespace FPMXLClient.Menu 
{
    using System;
    using Microsoft.Office.Core;
    using global::FPMXLClient.RibbonUtilies;
    using global::FPMXLClient;
    using global::FPMXLClient.Office;

    [Flags]
    public enum ContextualType : ulong
    {
        None = 0,
        EpmReport = 1,
        EvdreSheet = 2,
        FormatingSheet = 4,
        BuildFilterEnabled = 8,
        InsertMemberEnabled = 16,
        NotBpcCompliant = 32,
        CanLock = 64,
        CanUnlock = 128,
        /// <summary>
        /// Joins CanUnlock and EpmReport, giving 129 rather than a single bit.
        /// </summary>
        LastValue = CanUnlock | EpmReport
    }
}
