// Stand-in for FPMXLClient.Connection.ConnectionImpl, part of a library of the product that the repository does not hold.
// This part makes the base of the connection stand-ins implement IConnection with plain members:
// it keeps the descriptor and credentials it is connected with, the active application name, and answers neutral values otherwise.
using System.Collections.Generic;

namespace FPMXLClient.Connection
{
    public partial class ConnectionImpl : IConnection
    {
        protected global::FPMXLClient.Common.ConnectionDescriptor _connectionDescriptor;
        protected global::FPMXLClient.Common.Credentials _credentials;
        protected string _activeApplicationName;

        public virtual dynamic ConnectionDescriptor => _connectionDescriptor;
        public virtual bool HasHierarchiesWithVersions => false;
        public virtual bool IsBigVolume => false;
        public virtual string UserName => _credentials?.UserLogin;
        public virtual bool UseWpfMemberSelector => false;

        public virtual dynamic Connect(LocalConnectionDescriptor localConnectionDescriptor, global::FPMXLClient.Common.Credentials credentials)
        {
            _connectionDescriptor = localConnectionDescriptor;
            _credentials = credentials;
            return true;
        }
        public virtual void Disconnect() { }
        public virtual global::FPMXLClient.ReportManagement.DynamicReport CreateDefaulReport(object arg0, global::FPMXLClient.Common.IPersistHelper persistHelper, string reportId, global::FPMXLClient.ReportManagement.Cell cellRef) => null;
        public virtual string CreateMDXQuery(global::FPMXLClient.ReportManagement.IDynamicReport rep, Dictionary<string, List<string>> lppd, ref List<global::FPMXLClient.OlapUtilities.CustomMember> lcm) => string.Empty;
        public virtual List<global::FPMXLClient.Common.ConnectionDescriptor> EnumAllConnectionDescriptorForOneAppset(global::FPMXLClient.Common.ConnectionDescriptor partialConnectionDescriptor) => new List<global::FPMXLClient.Common.ConnectionDescriptor>();
        public virtual string GetActiveApplicationName() => _activeApplicationName;
        public virtual void SetActiveApplicationName(object applicationName) { _activeApplicationName = applicationName as string; }
        public virtual global::FPMXLClient.OlapUtilities.OlapApplication GetApplication(object arg0) => null;
        dynamic IConnection.GetActiveApplication() => GetActiveApplication();
        public virtual System.Collections.ObjectModel.ReadOnlyCollection<global::FPMXLClient.OlapUtilities.OlapApplication> GetApplicationList() => new List<global::FPMXLClient.OlapUtilities.OlapApplication>().AsReadOnly();
        public virtual List<string> GetApplicationNameList() => new List<string>();
        public virtual string GetConnectionName(object applicationName) => _connectionDescriptor?.GetDisplayName();
        public virtual dynamic GetConnectionNameForActiveApplication() => GetConnectionName(_activeApplicationName);
        public virtual dynamic GetCredentials() => _credentials;
        public virtual global::FPMXLClient.OlapUtilities.DynamicExpansionType GetDefaultExpansion() => default;
        public virtual List<KeyValuePair<string, string>> GetInformations(global::FPMXLClient.OlapUtilities.IOlapApplication application, bool isConnection) => null;
        public virtual List<KeyValuePair<string, string>> GetInformations(global::FPMXLClient.OlapUtilities.IOlapApplication application) => GetInformations(application, false);
        public virtual dynamic GetMemberSiblings(object app, object member, bool directRepeat, int arg3, object arg4) => null;
        public virtual string GetProviderName() => string.Empty;
        public virtual global::FPMXLClient.Common.Credentials GetReentranceCredentials() => _credentials;
        public virtual string GetStringRepresentation(global::FPMXLClient.ReportManagement.IDynamicReport report) => string.Empty;
        public virtual bool HideHierarchies() => false;
        public virtual void LoadApplication(string defaultFullyQualifiedApplicationName) { _activeApplicationName = defaultFullyQualifiedApplicationName; }
        public virtual void RefreshMetaDatas() { }
        public virtual bool VerifyExpression(object expression, object iD, object applicationName) => false;
        public virtual bool HasCapability(global::FPMXLClient.Common.ProviderCapability capability) => false;
    }
}
