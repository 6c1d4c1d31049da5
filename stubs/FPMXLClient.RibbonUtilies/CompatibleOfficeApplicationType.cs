// Stand-in for FPMXLClient.RibbonUtilies.CompatibleOfficeApplicationType, part of a library of the product that the repository does not hold.
// The hosts a connection extension serves, as flags: src/ tests an extension's Type against the host's flag
// (ApplicationType.ToExtensionAppType) with a bitwise AND. Excel (also spelt EXCEL) is Excel alone; the
// other kinds src/ names serve every host (ConnectionExtensionManager.Load keeps them in Word and PowerPoint too).
using System;

namespace FPMXLClient.RibbonUtilies
{
    [Flags]
    public enum CompatibleOfficeApplicationType
    {
        Excel = 1,
        Word = 2,
        PowerPoint = 4,
        EXCEL = Excel,
        BPCExcel = Excel | Word | PowerPoint,
        ExcelWorkbook = Excel | Word | PowerPoint,
        FPM = Excel | Word | PowerPoint,
        XLAM = Excel | Word | PowerPoint,
    }
}
