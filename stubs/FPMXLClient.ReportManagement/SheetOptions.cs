// Stand-in for FPMXLClient.ReportManagement.SheetOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class SheetOptions
    {
        [System.Xml.Serialization.XmlIgnore, System.ComponentModel.Browsable(false)]
        public dynamic _persistHelper { get; set; }
        public object AutoFitColumns { get; set; }
        public object CalculateParentsInHierarchy { get; set; }
        public object ClearFormattingBeforeApplyDynFormatting { get; set; }
        public object DisplayCommentsUsingExcel { get; set; }
        public object DisplayDimensionNames { get; set; }
        public global::FPMXLClient.Common.DisplayNameMode DisplayName { get; set; }
        public object EliminateEmptyAndZeroColumns { get; set; }
        public object EliminateEmptyAndZeroRows { get; set; }
        public object EliminateEmptyColumns { get; set; }
        public object EliminateEmptyRows { get; set; }
        public object EmptyValueReplacement { get; set; }
        // A new sheet expands to the member and its children.
        public global::FPMXLClient.Persistence.ZoomInMode ExpandToLowerLevel { get; set; } = global::FPMXLClient.Persistence.ZoomInMode.ChildrenAndMember;
        public bool ForceFasterRefresh { get; set; }
        public object HideEmptyAndZeroColumns { get; set; }
        public object HideEmptyAndZeroRows { get; set; }
        public object HideEmptyColumns { get; set; }
        public object HideEmptyRows { get; set; }
        public bool IntelligentFormatting { get; set; }
        public string IntelligentFormattingSheet { get; set; }
        // A sheet is an EPM sheet unless it is flagged as not one (src clears IsNotAnEPMSheet to mark it one).
        public bool IsAnEPMSheet { get => !IsNotAnEPMSheet; set => IsNotAnEPMSheet = !value; }
        public bool IsNotAnEPMSheet { get; set; }
        public object KeepFormulaAfterRefresh { get; set; }
        // Locks again the context members that the sheet keeps.
        public static void LoadCurrentView(object arg0, object application, ref global::Microsoft.Office.Interop.Excel._Worksheet worksheet) => global::FPMXLClient.Connection.CurrentViewConteners.Load(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Sheet, arg0, application, worksheet);
        // The same for the active worksheet (nothing outside Excel).
        public static void LoadCurrentView(object arg0, object olapApplication)
        {
            if (global::FPMXLClient.Office.OfficeApplicationManager.TryGetExcelApplication()?.ActiveSheet is global::Microsoft.Office.Interop.Excel._Worksheet sheet)
                LoadCurrentView(arg0, olapApplication, ref sheet);
        }
        // The sheet options whose property is named otherwise than their SheetOptionType.
        private static readonly System.Collections.Generic.Dictionary<string, string> OptionProperties = new System.Collections.Generic.Dictionary<string, string>
        {
            ["ActiveLocalMemberAsCellPosition"] = nameof(LocalMemberAsCellPosition),
            ["ActiveLocalMemberRecognition"] = nameof(LocalAndCustomMemberRecognition),
            ["ActiveOnTheFlyMemberRecognition"] = nameof(OnTheFlyMemberRecognition),
            ["DisplayDimensionName"] = nameof(DisplayDimensionNames),
            ["DisplayDisplayName"] = nameof(DisplayName),
            ["DisplayExpandToLowerLevelDimensions"] = nameof(ExpandToLowerLevel),
            ["OverriddenEmptyValue"] = nameof(OverrideEmptyValue),
            ["OverriddenNoMatchInMasterAxis"] = nameof(OverrideNoMatchInMasterAxisValue),
            ["RepeatColumnHeadersForDrilled"] = nameof(RepeatColumnHeaders),
            ["RepeatRowHeadersForDrilled"] = nameof(RepeatRowHeaders),
            ["SheetOptionLocked"] = nameof(SheetLocked),
            ["ShowICOMComments"] = nameof(ShowDataComments),
            ["SuppressEmptyColumns"] = nameof(HideEmptyColumns),
            ["SuppressEmptyRows"] = nameof(HideEmptyRows),
            ["UseFormDataEntry"] = nameof(UseAsInputForm),
        };

        /// <summary>Sets the option of a SheetOptionType (the workbook's options are not the sheet's: they are left).</summary>
        public void LoadValue(object arg0, object sheetOptionValue)
        {
            string name = arg0.ToString();
            var property = typeof(SheetOptions).GetProperty(OptionProperties.TryGetValue(name, out string mapped) ? mapped : name);
            if (property == null)
                return;
            Type type = property.PropertyType;
            property.SetValue(this, type == typeof(object) ? sheetOptionValue
                : type.IsEnum ? Enum.ToObject(type, Convert.ToInt32(sheetOptionValue, System.Globalization.CultureInfo.InvariantCulture))
                : Convert.ChangeType(sheetOptionValue, type, System.Globalization.CultureInfo.InvariantCulture));
        }
        /// <summary>Takes every option of another SheetOptions (not the persist helper that ties these to their sheet).</summary>
        public void LoadValues(SheetOptions newSheetOptions)
        {
            foreach (var property in typeof(SheetOptions).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                if (property.CanWrite && property.Name != nameof(_persistHelper))
                    property.SetValue(this, property.GetValue(newSheetOptions));
        }
        public bool LocalAndCustomMemberRecognition { get; set; }
        public bool LocalMemberAsCellPosition { get; set; }
        public static event EventHandler LockOptionChanged;
        public object NoMatchInMasterAxisValueReplacement { get; set; }
        public bool OnTheFlyMemberRecognition { get; set; }
        public object OverrideEmptyValue { get; set; }
        public object OverrideNoMatchInMasterAxisValue { get; set; }
        public bool PromptQueries { get; set; }
        public static void RaiseLockOptionChanged() { }
        public void RemoveHideEmptyRowsColumns() { }
        public object RepeatColumnHeaders { get; set; }
        public object RepeatRowHeaders { get; set; }
        public bool RestoreDynamicOnRefresh { get; set; }
        public bool PerformRefreshSheetOnExpandCollapse { get; set; }
        public object RowHeaderIndentation { get; set; }
        public bool SheetLocked { get; set; }
        public static event EventHandler SheetOptionsChanged;
        public global::FPMXLClient.Common.SheetProtection SheetProtectionOptions { get; set; }
        public string SheetPwd { get; set; }
        public object ShowDataComments { get; set; }
        public object SynchronizeQueryLayoutWithDefinition { get; set; }
        public bool TotalsAtTheLeft { get; set; }
        public bool TotalsAtTheTop { get; set; }
        public bool UseAsInputForm { get; set; }
        public bool UseBasicWrite { get; set; }
        public object UseReverseSign { get; set; }
        public object VisualizeUnauthorizedCells { get; set; }
        public string WorkSheetType { get; set; }
    }
}
