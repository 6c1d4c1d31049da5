// Stand-in for FPMXLClient.Common.SheetProtection, part of a library of the product that the repository does not hold.
// What the protection of a sheet still allows, as flags (SetSheetOption takes their sum); an unprotected sheet allows all.
using System;

namespace FPMXLClient.Common
{
    [Flags]
    public enum SheetProtection
    {
        LockCurrentView_View_None = 0,
        // The context may be changed on the sheet.
        SheetProtection_Active_CurrentView = 1,
        // The sheet's options may be shown.
        CustomOptionsFile = 2,
        DefaultSheetProtectionOptions = LockCurrentView_View_None,
        Default = SheetProtection_Active_CurrentView | CustomOptionsFile,
    }
}
