// Stand-in for FPMXLClient.Connection.SheetProtectionHelper, part of a library of the product that the repository does not hold.
// Whether the protection options of a sheet (SheetProtection flags) allow an action.
using System;

namespace FPMXLClient.Connection
{
    public partial class SheetProtectionHelper
    {
        public static bool IsEnabled(object sheetProtection_Active_CurrentView, object sheetProtection)
        {
            int asked = Convert.ToInt32(sheetProtection_Active_CurrentView), allowed = Convert.ToInt32(sheetProtection);
            return asked != 0 && (allowed & asked) == asked;
        }
    }
}
