/*
 * Signs in to a local cube connection, taking its logon state from LocalLogonState. A full connect
 * hands SelectVariables to ConnectionManager so the user can fill in query variables while the
 * connection is set up. SelectVariables picks a prompt by connection type and global switch, loads
 * the variables, shows a modal dialog and attaches the chosen values to the connection. Cancelling
 * the dialog throws CancelException, which the base logon turns into another sign-in pass.
 */
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Context;
using WPFUILayer.ViewModel.PromptVariables.Bapi;
using WPFUILayer.View.Bapi;


namespace FPMXLClient
{
    /// <summary>
    /// LocalLogon
    /// </summary>
    public class LocalLogon : Logon<LocalUserConnection>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalLogon"/> class.
        /// </summary>
        /// <param name="userConnection">The user connection.</param>
        /// <param name="credentialsService">The credentials service.</param>
        public LocalLogon(LocalUserConnection userConnection, ICredentialsService credentialsService)
            : base(userConnection, credentialsService)
        {
        }

        #endregion

        #region LogonAccountManagement Query Strings
        public const string GetIBOEChangePasswordServiceAction = "GetIBOEChangePasswordService";

        #endregion

        #region internal members

        /// <summary>
        /// Initializes the logon state.
        /// </summary>
        internal override void InitializeLogonState()
        {
            // Called by Perform before the first logon pass.
            LogonState = LocalLogonState.Build(this);
        }

        #endregion

        /// <summary>
        /// Same as the base full connect except for the variable callback; a partial connect uses
        /// the base version and shows no variable prompt.
        /// </summary>
        protected override void DoFullConnect(Credentials credentials)
        {
            ConnectionManager.CreateDefaultConnection(UserConnection.ConnectionDescriptor, credentials, true, _autoUpdateController,
                                                      SelectVariables);
            Connection = ConnectionManager.GetConnection(UserConnection.ConnectionDescriptor);
        }


        /// <summary>
        /// Every path returns the descriptor it was given, and the results are stored on the
        /// connection. A connection of another type, or one whose switch is off, gets no prompt.
        /// </summary>
        public static IConnectionDescriptor SelectVariables(IConnection connection, IConnectionDescriptor connDescriptor)
        {
            if (connection is BAPIODBOConnection && FPMXlGlobals.EnableQueriesSupportForBapiProvider)
            {
                return SelectBapiVariables(connection, connDescriptor);
            }
            if (connection is ADONET_ODBOConnection && FPMXlGlobals.EnableBimcVariablesForXmlaProvider)
            {
                // Uses the descriptor's application name for both name arguments and leaves the
                // other two empty.
                IOlapApplication application = new OlapApplication(connDescriptor.GetApplicationName(),
                                                                    connDescriptor.GetApplicationName(), "", "")
                                                   {IsBigVolume = true};
                return SelectBimcVariables(connection, application, connDescriptor);
            }
            return connDescriptor;
        }

        private static IConnectionDescriptor SelectBapiVariables(IConnection connection, IConnectionDescriptor connDescriptor)
        {
            var conn = (BAPIODBOConnection)connection;
            // Variables are loaded in the language set on the descriptor.
            string lang = connDescriptor.GetProperty(ConnectionProperty.Language);
            var container = conn.BapiVariablesManager.LoadVariables(lang);
            // A null or empty container means there is nothing to ask, so no dialog is shown.
            if (container == null || container.IsEmpty)
            {
                return connDescriptor;
            }
            IOlapApplication application = conn.BapiVariablesManager.GetDefaultApplication();

            var viewModel = new BapiVariablesPromptViewModel(connDescriptor.GetApplicationName(), conn, container, application);
            var view = new BapiVariablesPromptView {ViewModel = viewModel};

            var result = view.ShowDialog(true);
            if (result != DialogResult.OK)
            {
                // Any result other than OK aborts the connect; PerformLogon catches this type and
                // starts another pass.
                throw new CancelException();
            }

            // The values chosen in the dialog are added to the loaded container, which then
            // becomes the connection's variable set.
            container.AddVariables(viewModel.GetVariables());
            conn.VariableContainer = container;

            return connDescriptor;
        }

        private static IConnectionDescriptor SelectBimcVariables(IConnection connection, IOlapApplication application, IConnectionDescriptor connDescriptor)
        {
            var conn = (ADONET_ODBOConnection)connection;
            // Unlike the other path, variables are loaded for the application built in
            // SelectVariables rather than for a language.
            IVariableContainer container = conn.BimcVariablesManager.LoadVariables(application);
            if (container == null || container.IsEmpty)
            {
                return connDescriptor;
            }

            var viewModel = new BapiVariablesPromptViewModel(connDescriptor.GetApplicationName(), conn, container, application);
            var view = new BapiVariablesPromptView { ViewModel = viewModel };

            var result = view.ShowDialog(true);
            if (result != DialogResult.OK)
            {
                throw new CancelException();
            }

            container.AddVariables(viewModel.GetVariables());
            // The cast requires the loaded container to be a VariableContainer; any other
            // IVariableContainer implementation throws InvalidCastException here.
            conn.VariableContainer = (VariableContainer)container;

            return connDescriptor;
        }
    }
}
