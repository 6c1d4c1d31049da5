// Stand-in for FPMXLClient.OlapUtilities.OlapApplication, part of a library of the product that the repository does not hold.
// The IOlapApplication members that the other parts do not declare: settable ones keep their value, the others answer
// the application's own member of that name or a neutral value.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class OlapApplication : IOlapApplication
    {
        private dynamic _iOlapApplicationCurrentViewPreferencesChanged;

        bool IOlapApplication.CanFiltering => default;
        bool IOlapApplication.CanRanking => default;
        // The report engine sorts the rows of a report (DynamicReport.sort.cs).
        public bool CanSorting => true;
        dynamic IOlapApplication.Caption => ApplicationName;
        dynamic IOlapApplication.CreateMemberFromMDXQueryIfNotExist(object iD, object caption, string empty, object arg3, object arg4, Hierarchy targetHierarchy, bool arg6, bool arg7) => default;
        dynamic IOlapApplication.CurrentViewPreferencesChanged { get => _iOlapApplicationCurrentViewPreferencesChanged; set => _iOlapApplicationCurrentViewPreferencesChanged = value; }
        bool IOlapApplication.DisableReportLayout => default;
        System.Collections.Generic.List<CustomMember> IOlapApplication.GetAllCustomMembers(object officeSheet) => GetAllCustomMembers(officeSheet);
        dynamic IOlapApplication.GetDimensionFromName(object targetDimensionName) => FindDimension(targetDimensionName as string);
        dynamic IOlapApplication.GetDimensionInfo(string dimensionName, bool arg1, bool arg2) => GetDimensionInfo(dimensionName, arg1);
        dynamic IOlapApplication.GetMemberInfo(object name, object arg1, object excelSheet) => GetMemberInfo(name, excelSheet);
        dynamic IOlapApplication.GetProperty(object dimension, string property) => GetProperty(dimension, property);
        System.Collections.Generic.List<Property> IOlapApplication.GetPropertyList(Dimension dimension) => GetPropertyList(dimension);
        string IOlapApplication.InputScheduleFolderName => default;
        bool IOlapApplication.IsNovaApplication => default;
        bool IOlapApplication.IsSAP => default;
        bool IOlapApplication.IsTextAccepted(object textForVariables) => default;
        dynamic IOlapApplication.IsTransient => false;
        string IOlapApplication.ReportsFolderName => default;
        dynamic IOlapApplication.TryGetMemberInfo(object fullName, object officeDoc) => TryGetMemberInfo(fullName, officeDoc);
        dynamic IOlapApplication.ApplicationName { get => ApplicationName; }
    }
}
