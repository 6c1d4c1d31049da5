// Stand-in for FPMXLClient.Common.EPMWordHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMWordHelper
    {
        public static bool CheckIfTableExistsByReportIdent(object reportIdent, global::Microsoft.Office.Interop.Word._Document doc) => default;
        public static bool CheckTableId(string iD) => default;
        public static global::Microsoft.Office.Interop.Word.Table GetTableByReportIdent(object reportIdent, global::Microsoft.Office.Interop.Word._Document doc) => default;
        public static bool IsAnEPMClientDocument(global::Microsoft.Office.Interop.Word._Document document) => default;
    }
}
