// Stand-in for FPMXLClient.UILayer.UI.Classes.WorksheetTypeUiHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI.Classes
{
    public partial class WorksheetTypeUiHelper
    {
        public static string GetWorkSheetTypeDropDownListIdtoSelect(global::FPMXLClient.ReportManagement.SheetOptions sheetOption) => default;
        public static bool UpdateSheetOptionsFromWorkSheetTypeDropDownListSelectedId(global::FPMXLClient.Common.IEPMExcelSheet activeContainer, object currentSheetOptions, string selectedId) => default;
        public static dynamic AllWorkSheetTypeDropDownList { get; set; } = new System.Collections.Generic.List<object>();
    }
}
