// Stand-in for FPMXLClient.Connection.SheetProtectionHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class SheetProtectionHelper
    {
        public static bool IsEnabled(object sheetProtection_Active_CurrentView, object sheetProtection) => default;
    }
}
