/*
 * Drives FireFly queries from automation calls. OpenQuery, ConnectQuery and SilentConnectQuery
 * take variable names and values and store them per query name in the variable manager's
 * AutomationVariables. They then open or connect the query while that entry is in place, and
 * OpenQuery removes the entry afterwards. GetQueryVariableValue and SetQueryVariables work on a
 * query that is already open, found through its alias: the first reads a variable and the second
 * pushes new values through a variables prompt view model. The private fields hold the connection,
 * descriptor and query name of the current call, carrying state from one step of that call to the
 * next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Firefly.Variables;
using FPMXLClient.Connection.Interface;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Converters;
using FPMXLClient.OlapUtilities.Firefly;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.ReportManagement.Overload.MembersSelecParser;
using FPMXLClient.WPFUILayer.ViewModel.PromptVariables;

namespace FPMXLClient.Automation
{
    /// <summary>
    /// The service properties below resolve lazily from ContextObject, ObjectHelper or
    /// OfficeApplicationManager on first read, and their setters can replace them with another
    /// instance.
    /// </summary>
    internal class EPMFireFlyAutomationManager : IEPMFireFlyAutomationManager
    {
        private const string ErrorArrayNotMatching = "Names Array does not match with Values Array";

        /// <summary>
        /// Per-call state: GetConnection and OpenQuery set these and later steps of the same call
        /// read them; the next call overwrites them.
        /// </summary>
        private IConnectionDescriptor _connectionDescriptor;
        private IFireFlyConnection _fireflyConnection;
        private string _variableContainerId;
        /// <summary>
        /// _queryName is the key under which HandleQueryVariables stores the variable list, so each
        /// entry point sets it before calling that method.
        /// </summary>
        private string _queryName;
        private string _fullyQualifiedApplicationName;

        internal IConnectionDescriptorHelper ConnectionDescriptorHelper
        {
            get { return _connectionDescriptorHelper ?? (_connectionDescriptorHelper = ContextObject.Get<IConnectionDescriptorHelper>()); }
            set { _connectionDescriptorHelper = value; }
        }

        internal IConnectionManager ConnectionManager
        {
            get { return _connectionManager ?? (_connectionManager = ContextObject.Get<IConnectionManager>()); }
            set { _connectionManager = value; }
        }

        internal IOfficeApplication OfficeApplication
        {
            get { return _officeApplication ?? (_officeApplication = OfficeApplicationManager.OfficeApplication); }
            set { _officeApplication = value; }
        }

        internal IAddIn AddIn
        {
            get { return _addIn ?? (_addIn = ObjectHelper.Get<IAddIn>()); }
            set { _addIn = value; }
        }
        internal IVariableManager VariableManager
        {
            get { return _variableManager ?? (_variableManager = ContextObject.Get<IVariableManager>()); }
            set { _variableManager = value; }
        }

        #region IEPMFireFlyAutomationManager Members

        /// <summary>
        /// Open a query with variable values.
        /// </summary>
        public void OpenQuery(string connectionName, string queryName, string queryDisplayName, IEnumerable<string> variableNames, IEnumerable<string> variableValues)
        {
            if (string.IsNullOrEmpty(queryName))
                throw new ArgumentException("queryName");
            // Both sequences may be null together, meaning no variables. Exactly one null, or
            // counts that differ, such as 2 names with 3 values, is rejected before any state
            // changes.
            if ((variableNames == null && variableValues != null) || (variableNames != null && variableValues == null) || ((variableNames != null && variableValues != null) && (variableNames.Count() != variableValues.Count())))
                throw new ArgumentException(ErrorArrayNotMatching);
            try
            {
                // Clears the application name and container id from the previous call so their
                // values are not reused for this query.
                _fullyQualifiedApplicationName = string.Empty;
                _variableContainerId = string.Empty;
                _queryName = queryName;
                GetConnection(connectionName);

                // Variables are stored before InitializeOlapApplication runs, so the
                // AutomationVariables entry for this query exists while the application is being
                // initialized.
                HandleQueryVariables(variableNames, variableValues);

                _fullyQualifiedApplicationName = _fireflyConnection.InitializeOlapApplication(queryName, queryDisplayName, true);
                // The descriptor here is the object produced at the end of GetConnection, now
                // given the application name returned by the initialization.
                _connectionDescriptor.SetApplicationName(_fullyQualifiedApplicationName);

                // The static description is replaced only when one is already set; if it is null
                // it stays null.
                if (ConnectionManager.StaticConnectionDescription != null)
                {
                    ConnectionManager.StaticConnectionDescription = _connectionDescriptor as ConnectionDescriptor;
                }
                var officeContainer = OfficeApplication.TryGetActiveContainer();
                officeContainer.SetDefaultConnectionDescriptor(_connectionDescriptor, true);

                AddIn.ExecuteDefaultReport(true);
            }
            finally
            {
                // Runs whether opening succeeded or threw, so the variables stored for this query
                // serve this call only and a later call starts without them.
                if (VariableManager.AutomationVariables.ContainsKey(queryName))
                {
                    VariableManager.AutomationVariables.Remove(queryName);
                }
            }
        }

        /// <summary>
        /// Get a query variable value.
        /// </summary>
        public string GetQueryVariableValue(string queryAlias, string variableName)
        {
            try
            {
                IVariableContainer vContainer = FunctionUtils.GetVariableContainer(queryAlias);
                // Both sides are compared after ToUpper, so "year" matches a variable named
                // "YEAR".
                string variableNameToUpper = variableName.ToUpper();
                IVariable variable = vContainer.Variables.FirstOrDefault<IVariable>((el => el.Name.ToUpper() == variableNameToUpper));

                if (variable == null)
                {
                    // A variable missing from the container may still exist as an input-disabled
                    // variable on a FireFly connection. For other connection types this lookup is
                    // skipped and the result stays null.
                    var queryConnection = FunctionUtils.GetQueryConnectionFromVariableContainer(vContainer) as IFireFlyConnection;
                    if (queryConnection != null)
                        variable = queryConnection.GetQueryInputDisabledVariable(vContainer.ApplicationName, variableName);
                }

                if (variable == null)
                    return null;

                return variable.DisplayedValue;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Set the query variables.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This methode is called in automation scenario and should not throw.")]
        public bool SetQueryVariables(string queryAlias, string[] variableNames, string[] variableValues, bool[] variableMerges)
        {
            try
            {
                // The flag stays set for the whole method and is cleared in the finally block,
                // even when an exception is caught.
                FPMXlGlobals.IsVariablesPrompted = true;
                IVariableContainer vContainer = FunctionUtils.GetVariableContainer(queryAlias);
                string applicationName = vContainer.ApplicationName;
                IConnection queryConnection = FunctionUtils.GetQueryConnectionFromVariableContainer(vContainer);
                OlapApplication application = queryConnection.GetApplication(applicationName);
                var applications = new List<IOlapApplication> { application };
                // The view model wraps only this query's application, so its loaded variables and
                // OkAction concern just that application.
                var viewModel = new VariablesPromptViewModel(applications) { ForceCheckedWhenLoaded = false };
                // Global merging is on only when a merge array is given and every entry is true.
                // [true, true] gives true, [true, false] gives false and null gives false; an
                // empty array gives true because All over no elements is true.
                viewModel.IsVariablesMerged = variableMerges != null && variableMerges.All(el => el);
                viewModel.LoadVariables();
                var variableViewModels = viewModel.VariableViewModels[applicationName];

                // A null variableNames throws here and the catch returns false. Entries with empty
                // names, or with no value at the same index, are skipped, so with 3 names and 2
                // values the third name is ignored.
                for (int index = 0; index < variableNames.Count(); ++index)
                {
                    if (!variableNames[index].IsNullOrEmpty() && index < variableValues.Length)
                    {
                        string variableName = variableNames[index].ToUpper();
                        VariableViewModel variableViewModel = variableViewModels.FirstOrDefault<VariableViewModel>((el => el.Name.ToUpper() == variableName));

                        if (variableViewModel != null)
                        {
                            string variableValue = variableValues[index];
                            // When the name also appears among the merged variables, that merged
                            // view model receives the value instead of the per-application one.
                            VariableViewModel mergedVariableViewModel = viewModel.MergedVariablesVariableViewModels.FirstOrDefault<VariableViewModel>((el => el.Name.ToUpper() == variableName));
                            if (mergedVariableViewModel != null)
                            {
                                variableViewModel = mergedVariableViewModel;
                            }
                            // Per-variable merging is set only when a merge array is given; an
                            // index past its end counts as not merged.
                            if (variableMerges != null)
                            {
                                bool isMerged = index < variableMerges.Length && variableMerges[index];
                                variableViewModel.IsVariableMerged = isMerged;
                            }
                            variableViewModel.DisplayedValue = variableValue;
                        }
                    }
                }
                // OkAction sets the dialog result; anything but OK returns false before any
                // changes are applied.
                viewModel.OkAction();
                if (viewModel.DialogResult != System.Windows.Forms.DialogResult.OK)
                    return false;
                
                var olapApplications = new List<IOlapApplication>();
                // Collects every application connected to a query, then ApplyVariablesChanges
                // receives that set together with the single edited application.
                FPMXLClient.AddIn.GetAllQueryConnectedApplications(olapApplications, true);
                FPMXLClient.AddIn.ApplyVariablesChanges(olapApplications, applications, false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                FPMXlGlobals.IsVariablesPrompted = false;
            }
        }
        /// <summary>
        /// Check access mode query FDE or Read.
        /// </summary>
        public bool IsQueryAccessReadOnly(IOlapApplication application)
        {
            // Anything that is not a FireflyOlapApplication, including null, counts as read-only.
            // A FireFly application is writable only when data entry is enabled.
            var tApplication = application as FireflyOlapApplication;
            if (tApplication == null || tApplication.IsDataEntryEnabled == false)
                return true;

            return false;
        }

        public void SilentConnectQuery(string connectionString, string user, string password, string[] variableNames, string[] variableValues)
        {
            // The application name inside the connection string serves as the query name, which
            // becomes the AutomationVariables key, so variables are stored before connecting.
            var connectionDescriptor = EPMAddInAutomation.GetConnectionDescriptor(connectionString);
            _queryName = connectionDescriptor.GetApplicationName();
            HandleQueryVariables(variableNames, variableValues);
            // Unlike ConnectQuery, this passes true to InternalConnect and does not execute the
            // default report afterwards.
            EPMAddInAutomation.InternalConnect(connectionString, user, password, true);
        }

        /// <summary>
        /// Unlike OpenQuery, names and values of different lengths are not rejected here;
        /// HandleQueryVariables simply stores nothing for them.
        /// </summary>
        public void ConnectQuery(string connectionString, string user, string password, string[] variableNames, string[] variableValues)
        {
            var connectionDescriptor = EPMAddInAutomation.GetConnectionDescriptor(connectionString);
            _queryName = connectionDescriptor.GetApplicationName();
            HandleQueryVariables(variableNames, variableValues);
            EPMAddInAutomation.InternalConnect(connectionString, user, password, false);
            // ConnectQuery differs from SilentConnectQuery by passing false to InternalConnect and
            // running the default report once connected.
            AddIn.ExecuteDefaultReport(true);
        }

        public void ExecuteDefaultReport()
        {
            // Passes false, whereas OpenQuery and ConnectQuery pass true to the same method.
            AddIn.ExecuteDefaultReport(false);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds one IVariable per usable name/value pair and stores the list under _queryName,
        /// replacing any earlier list. Nothing is stored when either sequence is null or empty or
        /// when their counts differ.
        /// </summary>
        private void HandleQueryVariables(IEnumerable<string> variableNames, IEnumerable<string> variableValues)
        {
            //Query name is always mandatory for FireFly OpenQuery except if we don't want to set variables
            if (string.IsNullOrEmpty(_queryName) || variableNames.IsNullOrEmpty() || variableValues.IsNullOrEmpty() || (variableNames.Count() != variableValues.Count()))
                return;

            var memberSelectionFactory = ContextObject.Get<IVariableMemberSelectionFactory>();
            var variables = new List<IVariable>();

            for (int index = 0; index < variableNames.Count(); index++)
            {
                var name = variableNames.ElementAt(index);
                var value = variableValues.ElementAt(index);
                // Pairs with an empty name or a null value are skipped; an empty string value is
                // kept.
                if (!string.IsNullOrEmpty(name) && value != null)
                {
                    IVariable variable = new Variable
                    {
                        Name = name,
                        Value = value
                    };

                    IVariableMemberSelection memberSelection;
                    // A value such as "A;B" becomes one member selection built from the two parts
                    // "A" and "B"; a value without ';' is passed whole.
                    if (value.Contains(";"))
                    {
                        // When sending a list of values corresponding to a multiple selection, the value should respect the specified format: the values are separated by ';'
                        memberSelection = memberSelectionFactory.CreateMemberSelection(value.Split(";"));
                    }
                    else
                    {
                        // default situation
                        memberSelection = memberSelectionFactory.CreateMemberSelection(value);
                    }
                    variable.Values.Add(memberSelection);
                    variables.Add(variable);
                }
            }

            // The existing entry is removed first because Add on a dictionary throws for a key
            // already present; this way the latest call's list wins.
            if (VariableManager.AutomationVariables.ContainsKey(_queryName))
            {
                VariableManager.AutomationVariables.Remove(_queryName);
            }
            VariableManager.AutomationVariables.Add(_queryName, variables);
        }

        /// <summary>
        /// Initialiaze a connection.
        /// </summary>
        private void GetConnection(string connectionName)
        {
            // With no name, the active connection and its descriptor are used; with a name, the
            // descriptor is resolved first and a connection is obtained for it. Either way, a
            // non-FireFly connection raises InvalidApplicationException.
            IConnection connection;
            if (string.IsNullOrEmpty(connectionName))
            {
                //Take active connection
                connection = ConnectionManager.GetActiveConnection();
                _connectionDescriptor = connection.ConnectionDescriptor;
            }
            else
            {
                //Get a new connection
                _connectionDescriptor = ConnectionDescriptorHelper.GetConnectionDescriptor(connectionName);
                connection = ConnectionManager.GetConnection(_connectionDescriptor);
            }
            _fireflyConnection = connection as IFireFlyConnection;
            if (_fireflyConnection == null)
                throw new InvalidApplicationException("This method is supported only for FireFly connections");

            // Later SetApplicationName calls go to the object returned by Clone rather than to the
            // descriptor obtained above.
            _connectionDescriptor = _connectionDescriptor.Clone() as IConnectionDescriptor;
        }
        #endregion

        /// <summary>
        /// Backing fields for the lazily resolved properties at the top of the class; each is null
        /// until first read or set.
        /// </summary>
        private IConnectionDescriptorHelper _connectionDescriptorHelper;
        private IConnectionManager _connectionManager;
        private IOfficeApplication _officeApplication;
        private IAddIn _addIn;
        private IVariableManager _variableManager;
    }
}
