// Stand-in for FPMXLClient.Office.ApplicationType, part of a library of the product that the repository does not hold.
// The kind of Office host the add-in runs in (IOfficeApplication.GetApplicationType()); src/ switches on it, so it is
// an enum. src/ spells the same hosts in several ways: the other spellings are aliases of the same values.
using System;

namespace FPMXLClient.Office
{
    public enum ApplicationType
    {
        Excel,
        Word,
        PowerPoint,
        WorkSheet,
        EXCEL = Excel,
        AppType_Excel = Excel,
        ExcelInstance = Excel,
        WORD = Word,
        WordInstance = Word,
        POWER_POINT = PowerPoint,
        Powerpoint = PowerPoint,
        PowerPointInstance = PowerPoint,
    }

    public static class ApplicationTypeExtensions
    {
        /// <summary>The extension kind of the same host (by value: an aliased value's name is any of its aliases); a host that has none answers no kind.</summary>
        public static global::FPMXLClient.RibbonUtilies.CompatibleOfficeApplicationType ToExtensionAppType(this ApplicationType applicationType)
        {
            switch (applicationType)
            {
                case ApplicationType.Excel: return global::FPMXLClient.RibbonUtilies.CompatibleOfficeApplicationType.Excel;
                case ApplicationType.Word: return global::FPMXLClient.RibbonUtilies.CompatibleOfficeApplicationType.Word;
                case ApplicationType.PowerPoint: return global::FPMXLClient.RibbonUtilies.CompatibleOfficeApplicationType.PowerPoint;
                default: return default(global::FPMXLClient.RibbonUtilies.CompatibleOfficeApplicationType);
            }
        }
    }
}
