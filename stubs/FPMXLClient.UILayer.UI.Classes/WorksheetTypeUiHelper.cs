// Stand-in for FPMXLClient.UILayer.UI.Classes.WorksheetTypeUiHelper, part of a library of the product that the repository does not hold.
// The worksheet types of the ribbon's drop-down (id and label): a sheet that the add-in treats by what it holds, an
// EPM sheet, a sheet that is not an EPM one. The type is kept in the sheet options (WorkSheetType and the two flags).
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.UILayer.UI.Classes
{
    public partial class WorksheetTypeUiHelper
    {
        private const string Automatic = "WorkSheetTypeAutomatic";
        private const string EpmSheet = "WorkSheetTypeEPM";
        private const string NotEpmSheet = "WorkSheetTypeNotEPM";

        public static List<KeyValuePair<string, string>> AllWorkSheetTypeDropDownList { get; } = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>(Automatic, "Automatic"),
            new KeyValuePair<string, string>(EpmSheet, "EPM Worksheet"),
            new KeyValuePair<string, string>(NotEpmSheet, "Non-EPM Worksheet"),
        };

        public static string GetWorkSheetTypeDropDownListIdtoSelect(SheetOptions sheetOption)
        {
            if (sheetOption == null)
                return Automatic;
            if (AllWorkSheetTypeDropDownList.Any(t => t.Key == sheetOption.WorkSheetType))
                return sheetOption.WorkSheetType;
            // A sheet not flagged otherwise counts as an EPM sheet (IsAnEPMSheet); its type stays Automatic until one is chosen.
            return sheetOption.IsNotAnEPMSheet ? NotEpmSheet : Automatic;
        }

        /// <summary>Sets the type chosen in the drop-down on the sheet options; answers whether the type changed.</summary>
        public static bool UpdateSheetOptionsFromWorkSheetTypeDropDownListSelectedId(global::FPMXLClient.Common.IEPMExcelSheet activeContainer, object currentSheetOptions, string selectedId)
        {
            var options = currentSheetOptions as SheetOptions;
            if (options == null || AllWorkSheetTypeDropDownList.All(t => t.Key != selectedId) || GetWorkSheetTypeDropDownListIdtoSelect(options) == selectedId)
                return false;
            options.WorkSheetType = selectedId;
            options.IsAnEPMSheet = selectedId == EpmSheet;
            options.IsNotAnEPMSheet = selectedId == NotEpmSheet;
            return true;
        }
    }
}
