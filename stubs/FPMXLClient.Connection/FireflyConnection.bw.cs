// Stand-in for FPMXLClient.Connection.FireflyConnection (product library): the connection to a BW system of the local
// server (LocalServer.Queries.cs). The descriptor's application is a query of the environment; each query opened on the
// connection is an OLAP application built from its model, with its variable container (kept in VariableContainerList)
// and its access mode (input-ready queries start in change mode); its data is what its variables restrict it to, and the
// default member of a variable's dimension is the variable's value. The fully qualified name of a query is its name.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Firefly;
using FPMXLClient.OlapUtilities.Variables;

namespace FPMXLClient.Connection
{
    public partial class FireflyConnection : IFireFlyConnection, global::FPMXLClient.Connection.Interface.IPlanningFunctionConnection
    {
        private readonly Dictionary<string, FireflyOlapApplication> _queries = new Dictionary<string, FireflyOlapApplication>(StringComparer.OrdinalIgnoreCase);
        private string _model;

        // Logs on to the server; the descriptor names a query (or none, to choose one later).
        public override dynamic Connect(ConnectionDescriptor connectionDescriptor, Credentials credentials)
        {
            var query = connectionDescriptor?.GetApplicationName();
            var logon = connectionDescriptor == null ? null : (ConnectionDescriptor)connectionDescriptor.Clone();
            logon?.SetApplicationName(null);
            base.Connect(logon, credentials);
            if (!string.IsNullOrEmpty(query) && LocalServer.Instance.GetQuery(EnvironmentName(logon), query) == null)
                throw new InvalidApplicationException("The system has no query " + query + ".");
            _connectionDescriptor = connectionDescriptor;
            _queries.Clear();
            _activeApplicationName = query;
            return true;
        }

        private static string EnvironmentName(ConnectionDescriptor descriptor) =>
            descriptor?.GetProperty(ConnectionProperty.AppSetName) ?? descriptor?.GetProperty(ConnectionProperty.Environment);

        // A query opened on this connection, else a model of the environment.
        public override OlapApplication GetApplication(object arg0)
        {
            var name = arg0 as string ?? (arg0 as OlapApplication)?.ApplicationName ?? _activeApplicationName;
            FireflyOlapApplication query;
            if (name != null && _queries.TryGetValue(name, out query))
                return query;
            return base.GetApplication(arg0);
        }

        public override List<string> GetApplicationNameList() => _queries.Keys.ToList();

        protected override bool HasLoaded(OlapApplication application) => _queries.ContainsValue(application as FireflyOlapApplication) || base.HasLoaded(application);

        public override void Disconnect()
        {
            foreach (var query in _queries.Values)
                VariableContainerList.Instance.Remove(query.VariableContainer);
            _queries.Clear();
            base.Disconnect();
        }

        dynamic IFireFlyConnection.ConnectionDescriptor => _connectionDescriptor;

        public dynamic GetDefaultOlapApplication(string queryName) => GetApplication((object)queryName);

        // Opens the query on the connection with a new variable container: its variables at the values given for it through
        // the automation API (OpenQuery), which the automation provider that src registers applies, else at their defaults.
        public string InitializeOlapApplication(string technicalQueryName, string queryDisplayName, bool activeApp)
        {
            var element = LocalServer.Instance.GetQuery(EnvironmentName(_connectionDescriptor), technicalQueryName)
                ?? throw new global::FPMXLClient.Connection.Firefly.Exceptions.FireFlyExecutionException("The system has no query " + technicalQueryName + ".");
            var name = (string)element.Attribute("Name");
            var alias = string.IsNullOrEmpty(queryDisplayName) ? VariableContainer.GetQueryAlias(name, IsForHana) : queryDisplayName;
            var container = AutomationVariables(technicalQueryName, alias)
                ?? new VariableContainer(name, alias, null, VariablesOf(element), _connectionDescriptor);
            return InitializeOlapApplication(container, activeApp);
        }

        // The variable container that the automation provider makes for the query from the values kept for it in the variable
        // manager (VariableManager.AutomationVariables); null when none are kept.
        private VariableContainer AutomationVariables(string query, string alias)
        {
            var manager = ContextObject.Get<IVariableManager>();
            var factory = ContextObject.Get<global::FPMXLClient.Connection.Firefly.Variables.IVariableProviderFactory>();
            if (manager == null || factory == null || !manager.AutomationVariables.ContainsKey(query))
                return null;
            var provider = factory.CreateVariableProvider(global::FPMXLClient.Connection.Firefly.Variables.VariableProviderType.AutomationProvider);
            provider.FireflyConnection = this;
            provider.QueryName = query;
            provider.QueryDisplayName = alias;
            return (VariableContainer)provider.GetVariables(false);
        }

        // The variables of the query as the system defines them, at their default values; null when it has no such query.
        internal List<IVariable> QueryVariables(string query)
        {
            var element = LocalServer.Instance.GetQuery(EnvironmentName(_connectionDescriptor), query);
            return element == null ? null : VariablesOf(element);
        }

        private static List<IVariable> VariablesOf(System.Xml.Linq.XElement query) =>
            query.Elements("Variable").Select(v => (IVariable)new global::FPMXLClient.Connection.Firefly.Variables.Variable
            {
                Name = (string)v.Attribute("Name"),
                Text = (string)v.Attribute("Description"),
                Dimension = (string)v.Attribute("Dimension"),
                IsMandatory = (bool?)v.Attribute("Mandatory") == true,
                Value = (string)v.Attribute("Default"),
            }).ToList();

        // Opens the query of the variable container on the connection, with those variables.
        public string InitializeOlapApplication(VariableContainer variableContainer, bool activeApp)
        {
            var environment = EnvironmentName(_connectionDescriptor);
            var element = LocalServer.Instance.GetQuery(environment, variableContainer.QueryName)
                ?? throw new global::FPMXLClient.Connection.Firefly.Exceptions.FireFlyExecutionException("The system has no query " + variableContainer.QueryName + ".");
            var model = LocalServer.Instance.BuildApplication(environment, (string)element.Attribute("Model"));
            var inputReady = (bool?)element.Attribute("InputReady") == true;
            var query = new FireflyOlapApplication(variableContainer.QueryName, environment, model)
            {
                IsFireflyApplication = true,
                SupportsDataEntryReadOnly = inputReady,
                IsDataEntryEnabled = inputReady,
                VariableContainer = variableContainer,
            };
            _queries[query.ApplicationName] = query;
            SetVariableMembers(query);
            VariableContainerList.Instance.Add(variableContainer);
            if (activeApp)
                _activeApplicationName = query.ApplicationName;
            return query.ApplicationName;
        }

        // A variable filters the query to its value: the default member of its dimension (what the context reads until a member
        // is chosen) is the member the variable is set to, else the first member again.
        private static void SetVariableMembers(FireflyOlapApplication query)
        {
            foreach (var variable in query.VariableContainer.Variables.OfType<global::FPMXLClient.Connection.Firefly.Variables.Variable>())
                foreach (var hierarchy in query.GetDimensionList().Where(d => string.Equals(d.ID, variable.Dimension, StringComparison.OrdinalIgnoreCase))
                    .SelectMany(d => d.Hierarchies))
                    hierarchy.DefaultMember = hierarchy.Members.FirstOrDefault(m => string.Equals(m.Code, variable.Value, StringComparison.OrdinalIgnoreCase))
                        ?? hierarchy.Members.FirstOrDefault();
        }

        // Reloads an opened query's metadata after its variables changed: the default members follow the variables.
        public void LoadApplication(object applicationName, bool arg1)
        {
            if (GetApplication(applicationName) is FireflyOlapApplication query && query.VariableContainer != null)
                SetVariableMembers(query);
        }

        // What the variables of an opened query restrict its data to: the dimension of each variable -> the member it is set to.
        internal IDictionary<string, string> VariableRestrictions(string query)
        {
            var opened = GetApplication((object)query) as FireflyOlapApplication;
            var container = opened?.VariableContainer;
            var element = container == null ? null : LocalServer.Instance.GetQuery(EnvironmentName(_connectionDescriptor), container.QueryName);
            return element?.Elements("Variable")
                .Select(v => new { Dimension = (string)v.Attribute("Dimension"), container.Variables.FirstOrDefault(x => x.Name == (string)v.Attribute("Name"))?.Value })
                .Where(r => !string.IsNullOrEmpty(r.Value)).ToDictionary(r => r.Dimension, r => r.Value, StringComparer.OrdinalIgnoreCase);
        }

        // Every variable of an opened query is input-enabled.
        public IVariable GetQueryInputDisabledVariable(object applicationName, string variableName) => null;

        public void LoadDimensionMembers(object olapApplication, object dimension, object code, object arg3, bool arg4) { }

        public void SetModel(string selectedModel) { _model = selectedModel; }

        // Access mode: an input-ready query can be switched between change (data entry) and display.
        public bool ChangeQueryAccessMode(object app, bool readOnly, List<string> messages)
        {
            var query = app as FireflyOlapApplication;
            if (query == null || query.IsDataEntryEnabled == !readOnly)
                return false;
            if (!readOnly && !query.SupportsDataEntryReadOnly)
            {
                messages?.Add("The query " + query.ApplicationName + " is not input-ready.");
                return false;
            }
            query.IsDataEntryEnabled = !readOnly;
            return true;
        }

        public bool ChangeAccessModeForAllQueries(bool readOnly, List<IOlapApplication> applications, List<string> messages)
        {
            bool changed = false;
            foreach (var query in _queries.Values.Where(q => ChangeQueryAccessMode(q, readOnly, messages)))
            {
                applications.Add(query);
                changed = true;
            }
            return changed;
        }

        public bool HasQueryWithDataEntryReadOnlySupport => _queries.Values.Any(q => q.SupportsDataEntryReadOnly);

        // Whether a query opened on this connection is in change mode (takes input).
        internal bool HasInputableQuery => _queries.Values.Any(q => q.IsDataEntryEnabled);

        // Planning functions are not kept by the local server.
        public dynamic ExecutePlanningFunction(object planningFunction, bool arg1, bool arg2) => null;
        public bool ExistsPlanningFunction(object name) => false;
        public object GetPlanningFunction(object arg0, global::WPFUILayer.ViewModel.PlanningFunction.PlanningObjectsFactory factory) => null;

    }
}
