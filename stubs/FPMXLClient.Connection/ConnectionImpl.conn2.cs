// Stand-in for FPMXLClient.Connection.ConnectionImpl, part of a library of the product that the repository does not hold.
// This part makes the base of the connection stand-ins implement IConnection with plain members:
// it keeps the descriptor and credentials it is connected with and the active application name; the models, dimensions and
// members come from the local server (LocalServer.cs), which also checks the user and the password; other answers are neutral.
using System.Collections.Generic;
using System.Linq;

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

        private readonly Dictionary<string, global::FPMXLClient.OlapUtilities.OlapApplication> _applications = new Dictionary<string, global::FPMXLClient.OlapUtilities.OlapApplication>(System.StringComparer.OrdinalIgnoreCase);

        // The environment the descriptor names (AppSetName, else Environment); null for the server's first one.
        protected string EnvironmentName => _connectionDescriptor == null ? null
            : _connectionDescriptor.GetProperty(global::FPMXLClient.Common.ConnectionProperty.AppSetName) ?? _connectionDescriptor.GetProperty(global::FPMXLClient.Common.ConnectionProperty.Environment);

        // Logs on to the local server with the credentials' user and password (refused with UnauthorizedException) and
        // opens the environment and the model (application) the descriptor names, the first model when it names none.
        public virtual dynamic Connect(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor, global::FPMXLClient.Common.Credentials credentials)
        {
            var server = LocalServer.Instance;
            var user = server.Logon(credentials?.GetUserDecrypt(), credentials?.GetPasswordDecrypt());
            if (server.IsPasswordExpired(user))
                ChangeExpiredPassword(server, user, credentials);
            var environment = (string)server.GetEnvironment(connectionDescriptor == null ? null
                : connectionDescriptor.GetProperty(global::FPMXLClient.Common.ConnectionProperty.AppSetName) ?? connectionDescriptor.GetProperty(global::FPMXLClient.Common.ConnectionProperty.Environment)).Attribute("Name");
            var model = connectionDescriptor?.GetApplicationName();
            if (!string.IsNullOrEmpty(model) && server.GetModel(environment, model) == null)
                throw new InvalidApplicationException("The environment " + environment + " has no model " + model + ".");
            _connectionDescriptor = connectionDescriptor;
            _credentials = credentials;
            _applications.Clear();
            _activeApplicationName = string.IsNullOrEmpty(model) ? server.GetModelNames(environment).FirstOrDefault() : model;
            _lastServerCall = System.DateTime.UtcNow;
            return true;
        }
        // The server refuses an expired password until the user gives a new one (the password-change request of the add-in).
        private void ChangeExpiredPassword(LocalServer server, string user, global::FPMXLClient.Common.Credentials credentials)
        {
            var request = new global::FPMXLClient.Authentication.PasswordChangeEventArgs { User = user, OldPassword = credentials.GetPasswordDecrypt() };
            BAPIODBOConnection.RequestPasswordChange(this, request);
            if (string.IsNullOrEmpty((string)request.NewPassword))
                throw new global::FPMXLClient.Common.UnauthorizedException("The password of " + user + " has expired.");
            server.ChangePassword(user, (string)request.OldPassword, (string)request.NewPassword);
            credentials.UserPassword = (string)request.NewPassword;
        }

        public virtual void Disconnect()
        {
            _credentials = _endedCredentials = null;
            _applications.Clear();
        }
        string IConnection.CreateMDXQuery(global::FPMXLClient.ReportManagement.IDynamicReport rep, Dictionary<string, List<string>> lppd, ref List<global::FPMXLClient.OlapUtilities.CustomMember> lcm) => CreateMDXQuery(rep, lppd, out lcm);
        // The report's query: its columns' and rows' tuples and its page members as MDX on its model; the report keeps no
        // custom member of its own, so the list of those it uses is empty.
        public virtual string CreateMDXQuery(global::FPMXLClient.ReportManagement.IDynamicReport rep, Dictionary<string, List<string>> lppd, out List<global::FPMXLClient.OlapUtilities.CustomMember> lcm)
        {
            lcm = new List<global::FPMXLClient.OlapUtilities.CustomMember>();
            string Tuple(IEnumerable<global::FPMXLClient.ReportManagement.CellInfo> cells) =>
                "(" + string.Join(", ", cells.Select(c => c?.GetMemberInfo()).Where(m => m != null).Select(m => "[" + m.Dimension?.ID + "].[" + m.Code + "]")) + ")";
            string Set(global::FPMXLClient.ReportManagement.Axis axis) => "{" + string.Join(", ", axis.MembersDefinition.Select(t => Tuple(t.AxisTupleMembers))) + "}";
            return "SELECT " + Set(rep.AcrossAxis) + " ON COLUMNS, " + Set(rep.DownAxis) + " ON ROWS FROM [" + rep.ApplicationName + "]"
                + (rep.FilterAxis.Count == 0 ? string.Empty : " WHERE " + Tuple(rep.FilterAxis.Select(h => h.CellInfo)));
        }
        public virtual List<global::FPMXLClient.Common.ConnectionDescriptor> EnumAllConnectionDescriptorForOneAppset(global::FPMXLClient.Common.ConnectionDescriptor partialConnectionDescriptor) => new List<global::FPMXLClient.Common.ConnectionDescriptor>();
        public virtual string GetActiveApplicationName() => _activeApplicationName;
        public virtual void SetActiveApplicationName(object applicationName) { _activeApplicationName = applicationName as string; }
        // The model of that name in the connected environment, built once from the server with the user's context favourites
        // (and announced: ApplicationLoaded); null when unknown, or not loaded yet and not connected (a model loaded before a
        // session's time-out is still answered).
        public virtual global::FPMXLClient.OlapUtilities.OlapApplication GetApplication(object arg0)
        {
            var name = arg0 as string ?? (arg0 as global::FPMXLClient.OlapUtilities.OlapApplication)?.ApplicationName ?? (arg0 as global::FPMXLClient.Common.ConnectionDescriptor)?.GetApplicationName() ?? _activeApplicationName;
            if (string.IsNullOrEmpty(name))
                return null;
            global::FPMXLClient.OlapUtilities.OlapApplication application;
            if (!_applications.TryGetValue(name, out application))
            {
                if (_credentials == null)
                    return null;
                CheckSession();
                if (LocalServer.Instance.GetModel(EnvironmentName, name) == null)
                    return null;
                _applications[name] = application = LocalServer.Instance.BuildApplication(EnvironmentName, name, this is BPC10Connection);
                application.Parent = BuildAppset();
                UserPreferenceHelper.LoadContextFavorites(application);
                ODBOConnection.RaiseApplicationLoaded(application, this);
            }
            return application;
        }
        dynamic IConnection.GetActiveApplication() => GetActiveApplication();
        public virtual System.Collections.ObjectModel.ReadOnlyCollection<global::FPMXLClient.OlapUtilities.OlapApplication> GetApplicationList() => GetApplicationNameList().Select(n => GetApplication((object)n)).Where(a => a != null).ToList().AsReadOnly();
        public virtual List<string> GetApplicationNameList()
        {
            CheckSession();
            return _credentials == null ? _applications.Keys.ToList() : LocalServer.Instance.GetModelNames(EnvironmentName).ToList();
        }
        public virtual string GetConnectionName(object applicationName) => _connectionDescriptor?.GetDisplayName();
        public virtual dynamic GetConnectionNameForActiveApplication() => GetConnectionName(_activeApplicationName);
        public virtual dynamic GetCredentials() => _credentials ?? _endedCredentials;
        public virtual global::FPMXLClient.OlapUtilities.DynamicExpansionType GetDefaultExpansion() => default;
        public virtual List<KeyValuePair<string, string>> GetInformations(global::FPMXLClient.OlapUtilities.IOlapApplication application, bool isConnection) => null;
        public virtual List<KeyValuePair<string, string>> GetInformations(global::FPMXLClient.OlapUtilities.IOlapApplication application) => GetInformations(application, false);
        public virtual dynamic GetMemberSiblings(object app, object member, bool directRepeat, int arg3, object arg4) => null;
        public virtual string GetProviderName() => string.Empty;
        public virtual global::FPMXLClient.Common.Credentials GetReentranceCredentials() => _credentials;
        public virtual string GetStringRepresentation(global::FPMXLClient.ReportManagement.IDynamicReport report) => string.Empty;
        public virtual bool HideHierarchies() => false;
        public virtual void LoadApplication(string defaultFullyQualifiedApplicationName) { _activeApplicationName = defaultFullyQualifiedApplicationName; }
        // The models are read again from the server when next asked for.
        public virtual void RefreshMetaDatas()
        {
            CheckSession();
            _applications.Clear();
        }
        // A custom member's expression is valid when it is arithmetic of numbers and unique names of the model's members.
        public virtual bool VerifyExpression(object expression, object iD, object applicationName)
        {
            var application = GetApplication(applicationName);
            bool known = application != null;
            return global::Microsoft.Office.Interop.Excel.Arithmetic.TryEvaluate(expression as string ?? string.Empty,
                name => { known &= application?.TryGetMemberInfo(name, null) != null; return 1; }, out _) && known;
        }
        public virtual bool HasCapability(global::FPMXLClient.Common.ProviderCapability capability) => false;
    }
}
