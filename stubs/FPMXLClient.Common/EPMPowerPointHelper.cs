// Stand-in for FPMXLClient.Common.EPMPowerPointHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMPowerPointHelper
    {
        public static bool CheckIfTableExistsByReportIdent(object reportIdent, global::Microsoft.Office.Interop.PowerPoint._Presentation presentation) => default;
        public static global::Microsoft.Office.Interop.PowerPoint.Table GetTableByReportIdent(object reportIdent, global::Microsoft.Office.Interop.PowerPoint._Presentation presentation) => default;
    }
}
