// Stand-in for FPMXLClient.Connection.IConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IConnection
    {
        dynamic ConnectionDescriptor { get; }
        global::FPMXLClient.ReportManagement.DynamicReport CreateDefaulReport(object arg0, global::FPMXLClient.Common.IPersistHelper persistHelper, string reportId, global::FPMXLClient.ReportManagement.Cell cellRef);
        string CreateMDXQuery(global::FPMXLClient.ReportManagement.IDynamicReport rep, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> lppd, ref System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.CustomMember> lcm);
        void Disconnect();
        System.Collections.Generic.List<global::FPMXLClient.Common.ConnectionDescriptor> EnumAllConnectionDescriptorForOneAppset(global::FPMXLClient.Common.ConnectionDescriptor partialConnectionDescriptor);
        dynamic GetActiveApplication();
        string GetActiveApplicationName();
        global::FPMXLClient.OlapUtilities.OlapApplication GetApplication(object arg0);
        System.Collections.ObjectModel.ReadOnlyCollection<global::FPMXLClient.OlapUtilities.OlapApplication> GetApplicationList();
        System.Collections.Generic.List<string> GetApplicationNameList();
        dynamic GetAppSetName();
        dynamic GetConnectionDescriptor();
        string GetConnectionName(object applicationName);
        dynamic GetConnectionNameForActiveApplication();
        dynamic GetCredentials();
        global::FPMXLClient.OlapUtilities.DynamicExpansionType GetDefaultExpansion();
        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> GetInformations(global::FPMXLClient.OlapUtilities.IOlapApplication application, bool isConnection);
        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> GetInformations(global::FPMXLClient.OlapUtilities.IOlapApplication application);
        dynamic GetMemberSiblings(object app, object member, bool directRepeat, int arg3, object arg4);
        string GetProviderName();
        global::FPMXLClient.Common.Credentials GetReentranceCredentials();
        string GetStringRepresentation(global::FPMXLClient.ReportManagement.IDynamicReport report);
        bool HasHierarchiesWithVersions { get; }
        bool HideHierarchies();
        bool IsBigVolume { get; }
        void LoadApplication(string defaultFullyQualifiedApplicationName);
        void RefreshMetaDatas();
        void SetActiveApplicationName(object applicationName);
        string UserName { get; }
        bool UseWpfMemberSelector { get; }
        bool VerifyExpression(object expression, object iD, object applicationName);
    }
}
