// Stand-in for FPMXLClient.OlapUtilities.IOlapApplication, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial interface IOlapApplication
    {
        dynamic ApplicationName { get; }
        bool CanFiltering { get; }
        bool CanMixHierarchyMembers { get; }
        bool CanRanking { get; }
        bool CanSorting { get; }
        dynamic Caption { get; }
        dynamic CreateMemberFromMDXQueryIfNotExist(object iD, object caption, string empty, object arg3, object arg4, Hierarchy targetHierarchy, bool arg6, bool arg7);
        dynamic CurrentViewPreferencesChanged { get; set; }
        bool DisableReportLayout { get; }
        System.Collections.Generic.List<CustomMember> GetAllCustomMembers(object officeSheet);
        dynamic GetDimensionFromName(object targetDimensionName);
        dynamic GetDimensionInfo(object name);
        dynamic GetDimensionInfo(string dimensionName, bool arg1, bool arg2);
        dynamic GetDimensionPreferences(object dimension);
        dynamic GetHierarchyInfo(object hierarchyName, object iD);
        Hierarchy GetHierarchyInfo(string parameterName);
        Member GetMemberInfo(object name, object currDimension);
        dynamic GetMemberInfo(object name, object arg1, object excelSheet);
        dynamic GetProperty(object dimension, string property);
        System.Collections.Generic.List<Property> GetPropertyList(Dimension dimension);
        string InputScheduleFolderName { get; }
        bool IsBigVolume { get; }
        bool IsBpcApplication { get; }
        bool IsFireflyApplication { get; }
        bool IsNovaApplication { get; }
        bool IsSAP { get; }
        bool IsTDHEnabled { get; }
        bool IsTextAccepted(object textForVariables);
        dynamic IsTransient { get; }
        dynamic Parent { get; }
        string ReportsFolderName { get; }
        dynamic TryGetMemberInfo(object fullName, object officeDoc);
        bool UseWpfMemberSelector { get; }
        global::FPMXLClient.OlapUtilities.Variables.VariableContainer VariableContainer { get; }
    }
}
