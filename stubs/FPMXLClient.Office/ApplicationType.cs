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
        /// <summary>The extension kind of the same name; a host that has none answers the default kind.</summary>
        public static global::FPMXLClient.RibbonUtilies.CompatibleOfficeApplicationType ToExtensionAppType(this ApplicationType applicationType)
        {
            global::FPMXLClient.RibbonUtilies.CompatibleOfficeApplicationType result;
            return Enum.TryParse(applicationType.ToString(), out result) ? result : default(global::FPMXLClient.RibbonUtilies.CompatibleOfficeApplicationType);
        }
    }
}
