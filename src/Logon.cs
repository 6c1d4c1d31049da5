/*
 * Drives one sign-in to a server connection. A factory picks the subclass that matches the runtime
 * type of the user connection, and each subclass supplies its own logon state. Perform reuses a
 * connection that is already open; otherwise it loops on PerformLogon until that method reports a
 * final outcome. Each pass asks the logon state whether the user must enter credentials, prompts
 * through the credentials service, and hands that service a connect action to run. The action sets
 * _connectionAttempt only after connecting returned without throwing, and failures are turned into
 * prompts, retries or a final result by exception type.
 */
using System;
using System.Windows.Forms;
using FPMXLClient.AutoUpdate;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Common;
using FPMXLClient.Common.AutoUpdate;
using FPMXLClient.Common.Exception;
using FPMXLClient.EvdreManagement;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.RibbonUtilies.Migration;
using WPFUILayer.ViewModel;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

using FPMXLClient.Context;

namespace FPMXLClient
{
    public abstract class Logon : ILogon
    {
        #region private fields

        /// <summary>
        /// Stays null when the logon is built with checkForUpdate false; otherwise it is handed to
        /// every connection this logon creates.
        /// </summary>
        protected IAutoUpdateController _autoUpdateController;
        private ILogonState _logonState;
        /// <summary>
        /// When set, CreateConnectAction returns this action instead of one that connects, so no
        /// server is contacted.
        /// </summary>
        internal Action _TestConnectAction; // For UT purposes only

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the user connection.
        /// </summary>
        /// <value>The user connection.</value>
        public IUserConnection UserConnection { get; protected set; }

        /// <summary>
        /// Gets or sets the credentials service.
        /// </summary>
        /// <value>The credentials service.</value>
        public ICredentialsService CredentialsService { get; set; }

        /// <summary>
        /// Is FROM_SELECTED_FILES keyword passed at login
        /// </summary>
        public static bool FromSelectedFiles { get; set; }

        #endregion

        #region ILogon Members

        /// <summary>
        /// Gets the AutoUpdateController
        /// </summary>
        public IAutoUpdateController AutoUpdateController
        {
            get { return _autoUpdateController; }
        }

        /// <summary>
        /// Gets or sets the state of the logon.
        /// </summary>
        /// <value>The state of the logon.</value>
        public ILogonState LogonState
        {
            get { return _logonState; }
            set
            {
                // Every change is logged, including a reset to null, so the sequence of states
                // during one logon can be followed in the log.
                Logger.Info(LoggingCategory.Logon, string.Format("Logon state set to {0}",
                    value == null ? "null" : value.ToString()));
                _logonState = value;
            }
        }

        #endregion

        #region Factory

        /// <summary>
        /// Creates the logon
        /// </summary>
        /// <param name="userConnection">The user connection</param>
        /// <param name="credentialsService">The credentials service.</param>
        /// <returns></returns>
        public static ILogon CreateLogon(IUserConnection userConnection, ICredentialsService credentialsService)
        {
            return CreateLogon(userConnection, credentialsService, true);
        }

        /// <summary>
        /// Creates the logon
        /// </summary>
        /// <param name="userConnection">The user connection</param>
        /// <param name="credentialsService">The credentials service.</param>
        /// <param name="checkForUpdate">if set to <c>true</c> check for update.</param>
        /// <returns>The logon not initialized ie not connected</returns>
        public static ILogon CreateLogon(IUserConnection userConnection, ICredentialsService credentialsService, bool checkForUpdate)
        {
            // Read only for the error message; the subclass is chosen by the runtime type of the
            // user connection, checked in the order below.
            var connectionClass = userConnection.ConnectionDescriptor.ConnClass;
            if (userConnection is BPC10UserConnection)
            {
                // Only this kind passes checkForUpdate on; the other kinds use the constructor
                // that defaults it to true.
                return new BPC10Logon((BPC10UserConnection)userConnection, credentialsService, checkForUpdate);
            }
            if (userConnection is BOEUserConnection)
            {
                return new BOELogon((BOEUserConnection)userConnection, credentialsService);
            }
            if (userConnection is LocalUserConnection)
            {
                return new LocalLogon((LocalUserConnection)userConnection, credentialsService);
            }
            if (userConnection is FireflyUserConnection)
            {
                return new FireflyLogon((FireflyUserConnection)userConnection, credentialsService);
            }

            // Reached for any other implementation of IUserConnection, whatever its connection
            // class.
            throw new NotSupportedException(String.Format("Unsupported connection class : {0}",
                                                           Enum.GetName(typeof(ConnectionClass), connectionClass)));
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Logon"/> class.
        /// </summary>
        /// <param name="userConnection">The user connection.</param>
        /// <param name="credentialsService">The credentials service.</param>
        protected Logon(IUserConnection userConnection, ICredentialsService credentialsService)
            : this(userConnection, credentialsService, true)
        {
            
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Logon"/> class.
        /// </summary>
        /// <param name="userConnection">The user connection.</param>
        /// <param name="credentialsService">The credentials service.</param>
        /// <param name="checkForUpdate">if set to <c>true</c> [check for update].</param>
        protected Logon(IUserConnection userConnection, ICredentialsService credentialsService, bool checkForUpdate)
        {
            // Both arguments are required because every prompt and connect step goes through them.
            if (userConnection == null)
            {
                throw new ArgumentNullException("userConnection");
            }

            if (credentialsService == null)
            {
                throw new ArgumentNullException("credentialsService");
            }
            UserConnection = userConnection;
            CredentialsService = credentialsService;
            // Defaults to a full connect; a caller that only needs to query connection data sets
            // FullConnect to false before calling Perform.
            FullConnect = true;
            if (checkForUpdate)
            {
                // The controller is chosen by connection class and shared by every connection this
                // logon opens.
                _autoUpdateController = AutoUpdateControllerFactory.CreateAutoUpdateController(userConnection.ConnectionDescriptor.ConnClass);
            }
        }

        /// <summary>
        /// Registers the connection as the default one for this descriptor, then reads it back from
        /// ConnectionManager so Connection refers to the registered instance.
        /// </summary>
        protected virtual void DoFullConnect(Credentials credentials)
        {
            ConnectionManager.CreateDefaultConnection(UserConnection.ConnectionDescriptor, credentials, true, _autoUpdateController);
            Connection = ConnectionManager.GetConnection(UserConnection.ConnectionDescriptor);
        }

        /// <summary>
        /// Used when FullConnect is false: builds and connects a connection of its own without
        /// making it the default. A false result from Connect becomes an exception so PerformLogon
        /// treats it like any other connect failure, and Connection stays unchanged.
        /// </summary>
        protected virtual void DoPartialConnect(Credentials credentials)
        {
            var connection = ConnectionManager.CreateConnection(UserConnection.ConnectionDescriptor);
            connection.AutoUpdateController = _autoUpdateController;
            if (!connection.Connect(UserConnection.ConnectionDescriptor, credentials))
            {
                throw new FPMXLClientException(@"Connection failed.");
            }
            Connection = connection;
        }

        #region ILogonAction Members

        /// <summary>
        ///     Gets or sets a value indicating whether full <see cref="LogonState"/> should be used, or just minimum required to query connection data
        /// </summary>
        public bool FullConnect { get; set; }

        /// <summary>
        /// Gets the <see cref="IConnection"/>. May be null if connection was not performed.
        /// </summary>
        /// <value>
        /// The connection.
        /// </value>
        public IConnection Connection { get; protected set; }

        #endregion

        /// <summary>
        /// Each subclass assigns LogonState here; Perform calls it before the first PerformLogon,
        /// which relies on LogonState being set.
        /// </summary>
        internal abstract void InitializeLogonState();

        /// <summary>
        /// The returned action captures the credentials object, so later changes PerformLogon makes
        /// to it, such as clearing the logon ticket, are seen when the action runs.
        /// </summary>
        internal Action CreateConnectAction(Credentials credentials)
        {
            if (_TestConnectAction != null) return _TestConnectAction;
            return () =>
            {
                if (FullConnect)
                {
                    DoFullConnect(credentials);
                    // Set only after the connect returned without throwing; this is what ends the
                    // inner loop in PerformLogon.
                    _connectionAttempt = true;
                }
                else
                {
                    DoPartialConnect(credentials);
                    _connectionAttempt = true;
                }
            };
        }

        /// <summary>
        /// Returns true when a connection is open or was opened, false when the user gave up or a
        /// final failure ended the logon.
        /// </summary>
        public bool Perform()
        {
            // If connection already opened then employ already opened connection.
            if (ConnectionManager.IsConnectionOpened(UserConnection.ConnectionDescriptor))
            {
                // Get the connection for future use if required
                ConnectionManager.CreateDefaultConnection(UserConnection.ConnectionDescriptor, null, true, _autoUpdateController);
                // On this path no logon state is built and no prompt is shown.
                return true;
            }

            InitializeLogonState();

            _connectionAttempt = false;

            bool ok;

            // PerformLogon returns false to ask for another pass, for example after a failed
            // connect or a cancel, and true once the outcome in ok is final.
            do
            {
                ok = false;
            } while (!PerformLogon(out ok));

            return ok;
        }

        /// <summary>
        /// Set by the connect action on success and read by the inner loop of PerformLogon; Perform
        /// sets it back to false before each logon.
        /// </summary>
        internal bool _connectionAttempt;

        /// <summary>
        /// The return value tells Perform whether to stop (true) or run another pass (false);
        /// performed carries the result when it stops.
        /// </summary>
        private bool PerformLogon(out bool performed)
        {
            performed = false;

            // The logon state decides whether to prompt and supplies any credentials it already
            // holds.
            var res = LogonState.RequiresUserCredentials();

            if (res == null)
            {
                throw new ArgumentNullException(
                    "Returned RequiresUserCredentialsResult from logon state should not be null.");
            }

            Logger.Info(LoggingCategory.AnalyzerOne, res.ForLoggerInfo());

            var credentials = res.Credentials;

            if (res.RequiresUserCredentials)
            {
                // A false result means the user declined to enter credentials, so the logon ends
                // unperformed instead of prompting again.
                if (!CredentialsService.GetCredentialsFromUser(res.RequiresLanguage, ref credentials))
                {
                    performed = false;
                    return true;
                }
            }
            else if (!CredentialsService.ShouldConnectWithNoUserCredentialsRequired())
            {
                // When no credentials are needed, the service still decides whether to go ahead,
                // and declining ends the logon unperformed.
                performed = false;
                return true;
            }

            // Allows at most one retry. For example, with a ticket set, a first failed connect
            // makes canRetry false and the ticket null, and the loop connects again with the rest
            // of the credentials; if that also fails, the exception is rethrown to the handlers
            // below.
            bool canRetry = true;
            try
            {
                while (!_connectionAttempt)
                {
                    try
                    {
                        // Runs on every pass so the state can adjust the credentials, including
                        // after the ticket was cleared.
                        LogonState.ProcessCredentialsBeforeConnect(res.RequiresUserCredentials, ref credentials);
                        // The service runs the action and returns the exception it caught instead
                        // of throwing it; throwing it here routes it through the retry check and
                        // the outer handlers.
                        var conns = CredentialsService.DoConnect(CreateConnectAction(credentials));
                        if (conns != null)
                        {
                            throw conns;
                        }
                    }
                    catch
                    {
                        // Any exception type qualifies for the ticket retry, including the ones
                        // given special handling below.
                        if (credentials != null && !string.IsNullOrEmpty(credentials.SAPLogonTicket) && canRetry)
                        {
                            canRetry = false;
                            credentials.SAPLogonTicket = null;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // Reached only after a connect succeeded; the state is told before the logon
                // reports success.
                LogonState.ConnectionSucess();
                performed = true;
                return true;
            }
            catch (AutoUpdateException ex)
            {
                // An update that completed is passed out of Perform to the caller; any other
                // update outcome clears the controller's connection.
                if (ex.State == AutoUpdateState.AUSUCCESS)
                    throw ;
                _autoUpdateController.DisconnectAndClear();
                // A partial connect ends unperformed; a full connect falls through to return
                // false, and Perform starts another pass.
                if (!FullConnect)
                {
                    performed = false;
                    return true;
                }
            }
            catch (PasswordExpireException)
            {
                // An expired password ends the logon without a retry and without a message from
                // this method.
                performed = false;
                return true;
            }
            catch (CancelException)
            {
                // After the service is told, control reaches return false, so Perform runs another
                // pass and the state is asked again about credentials.
                CredentialsService.ConnectionCanceled();
            }
            catch (MustChangePasswordException ex)
            {
                // With a change-password link the box offers OK and Cancel, and only OK opens the
                // link; without a link it shows OK only.
                MessageBoxButtons msgButtons =
                    string.IsNullOrEmpty(ex.ChangePasswordUrl) ? MessageBoxButtons.OK : MessageBoxButtons.OKCancel;
                string message = ex.Message;
                if (string.IsNullOrEmpty(message))
                {
                    // Fallback text from resources, with two line breaks passed as the format
                    // argument.
                    message = string.Format(Common.Properties.Resources.MustChangePassword,Environment.NewLine+Environment.NewLine);
                }
                DialogResult msgResult = MessageBox.Show(message, Common.Properties.Resources.ChangePasswordTitle,
                    msgButtons,
                    MessageBoxIcon.Warning);
                if (!string.IsNullOrEmpty(ex.ChangePasswordUrl) && msgResult == DialogResult.OK)
                {
                    IeHelper.LaunchIeInNewWindow(ex.ChangePasswordUrl);
                }
                // The logon ends unperformed whichever button was pressed.
                performed = false;
                return true;
            }
            catch (Exception ex)
            {
                // The state decides what to do next and the service reports the failure with that
                // choice; return false then gives the user another pass.
                var failedAction = LogonState.ConnectionFailed(ex);
                CredentialsService.ConnectionFailed(ex, failedAction);
            }
            return false;
        }
    }

    /// <summary>
    /// Abstract Logon
    /// </summary>
    /// <typeparam name="TUsrConn">The type of the user connection.</typeparam>
    public abstract class Logon<TUsrConn> : Logon where TUsrConn : IUserConnection
    {
        /// <summary>
        /// Gets the user connection.
        /// </summary>
        /// <value>The user connection.</value>
        public new TUsrConn UserConnection
        {
            // The cast succeeds for values set through these constructors, since they accept only
            // TUsrConn. The setter stores into the base property, so both views share one value.
            get { return (TUsrConn)base.UserConnection; }
            protected set { base.UserConnection = value; }
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Logon{TUsrConn}"/> class.
        /// </summary>
        /// <param name="userConnection">The user connection.</param>
        /// <param name="credentialsService">The credentials service.</param>
        protected Logon(TUsrConn userConnection, ICredentialsService credentialsService)
            : base(userConnection, credentialsService)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Logon{TUsrConn}"/> class.
        /// </summary>
        /// <param name="userConnection">The user connection.</param>
        /// <param name="credentialsService">The credentials service.</param>
        /// <param name="checkForUpdate">if set to <c>true</c> [check for update].</param>
        protected Logon(TUsrConn userConnection, ICredentialsService credentialsService, bool checkForUpdate)
            : base(userConnection, credentialsService,checkForUpdate)
        {
        }

        #endregion
    }
}
