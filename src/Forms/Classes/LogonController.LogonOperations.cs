/*
 * Logs on to planning server connections by running one controller state at a time through
 * CurrentState, whose setter cleans the previous state before it initializes the next. A silent
 * logon runs a non-interactive state and can fall back to the credentials dialog. Interactive and
 * partial logons first build a fresh credentials object and dialog in InitializeUi, then run a
 * dialog-showing state. After Execute returns, callers read the outcome from LogonSucess and
 * CurrentLogon. On success the active Office container is told its reports are connected, and EPM
 * sheets may be auto-activated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Threading;
using FPMXLClient.Connection;
using FPMXLClient.Context;

using FPMXLClient.Logging;


using log4net;
using FPMXLClient.Persistence;
using FPMXLClient.Forms.Connection;
using FPMXLClient.Office;
using FPMXLClient.Common;
using FPMXLClient.BOEIntegration;
using FPMXLClient.ReportManagement;
using FPMXLClient.Common.AutoUpdate;

namespace FPMXLClient.Forms.Classes
{
    public class LogonController
    {
        /// <summary>
        /// Only set by the constructors. The parameterless constructor makes it true.
        /// </summary>
        private bool _checkUpdate;

        internal bool CheckForUpdate
        {
            get { return _checkUpdate; }
        }
       
        /// <summary>
        /// Read after a state has run: PartialConnect returns its Connection, and AutoUpdateProcess
        /// uses its update controller.
        /// </summary>
        internal Logon CurrentLogon { get; set; }
        /// <summary>
        /// Logon result read after CurrentState.Execute. The non-interactive path forces it to
        /// false when Execute throws.
        /// </summary>
        internal bool LogonSucess { get; set; }
        internal Thread LogonThread { get; set; }
        internal UIConnectionCredentials UiConnectionCredentials { get; private set; }
        internal ConnectionCredentialsDialog ConnectionCredentialsDialog { get; private set; }
        /// <summary>
        /// Owner form for the credentials dialog. The interactive and partial overloads set it
        /// before running a state, and the overloads without an owner leave it null.
        /// </summary>
        internal System.Windows.Forms.Form _owner;

        /// <summary>
        /// We keep track of the current controller state.
        /// </summary>
        internal LogonControllerState CurrentState
        {
            get { return _currentState; }
            // Swapping states always cleans the old state first, so two states are never live at
            // once. Assigning null would throw at Initialize.
            set
            {
                if (_currentState != null)
                    _currentState.Clean();

                _currentState = value;
                _currentState.Initialize();
            }
        }        

        private LogonControllerState _currentState;

        public LogonController()
            : this(true)
        {
        }


        public LogonController(bool checkUpdate)
        {
            _checkUpdate = checkUpdate;

        }


        /// <summary>
        /// Performs a non interactive logon.
        /// </summary>
        /// <param name="connectionDescriptor"></param>
        /// <param name="credentials"></param>
        /// <returns>True if the non-interactive logon was successful. False otherwise.</returns>
        public bool NonInteractiveLogon(ConnectionDescriptor connectionDescriptor, Credentials credentials)
        {
            // Without the fallback, any exception from the silent logon reaches the caller.
            return NonInteractiveLogon(connectionDescriptor, credentials, false);
        }

        /// <summary>
        /// Performs a non interactive logon.
        /// </summary>
        /// <param name="connectionDescriptor"></param>
        /// <param name="credentials"></param>
        /// <param name="doInteractiveLogonIfConnectionFails">If non interactive logon gets an exception, launch interactive logon</param>
        /// <returns>True if the non-interactive logon was successful. False otherwise.</returns>
        public bool NonInteractiveLogon(ConnectionDescriptor connectionDescriptor, Credentials credentials, bool doInteractiveLogonIfConnectionFails)
        {
            // If user is not in the persisted user connections, we get the default user connection
            // Warning: not implemented for Bpc
            IUserConnection userConnection = UserConnectionManager.Instance.TryGetPersistedUserConnection(connectionDescriptor);
            return NonInteractiveLogon(userConnection, credentials, doInteractiveLogonIfConnectionFails);
        }

        /// <summary>
        /// Success comes from one of three routes. An already opened connection counts as success
        /// without running any state. Otherwise the silent state is run. If that fails and the
        /// fallback is enabled, the credentials dialog is shown.
        /// </summary>
        private bool NonInteractiveLogon(IUserConnection userConnection, Credentials credentials, bool doInteractiveLogonIfConnectionFails)
        {
            bool success = false;
            if (userConnection != null)
            {
                if (ConnectionManager.IsConnectionOpened(userConnection.ConnectionDescriptor))
                {
                    success = true;
                }
                else
                {
                    // Assigning the state cleans any previous state and initializes this one
                    // before Execute.
                    CurrentState = new NonInteractiveLogonControllerState(this, userConnection, credentials);
                    try
                    {
                        CurrentState.Execute();
                    }
                    catch
                    {
                        // A throw leaves the result false. With the fallback enabled the exception
                        // is swallowed and the interactive logon below runs. Otherwise the bare
                        // throw rethrows it with its stack intact.
                        LogonSucess = false;

                        if (!doInteractiveLogonIfConnectionFails)
                            throw;
                    }

                    if (LogonSucess)
                    {
                        if (OfficeApplicationManager.OfficeApplication != null)
                        {
                            // A successful logon only notifies the active container when an Office
                            // application is present and has a container.
                            IOfficeConnectionContainer _activeContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();

                            if (_activeContainer != null)
                            {
                                _activeContainer.ReportsConnected();

                                if (_activeContainer is EPMExcelSheet)
                                   AutoActiveEPMSheet(_activeContainer);
                            }
                        }
                    }

                    success = LogonSucess;
                    
                }
            }

            if (!success)
            {
                if (doInteractiveLogonIfConnectionFails)
                {
                    string exclusiveConnectionUniqueId = ConnectionManager.ExtensionManager.GetExclusiveConnectionUniqueId(userConnection);
                    // The private interactive overload returns null on failure, so a non-null
                    // result means the dialog logon succeeded. A null userConnection also reaches
                    // this line, because the non-null check above only guards the silent attempt.
                    success = (null != InteractiveLogon(userConnection, true, true, false, null, exclusiveConnectionUniqueId));
                }
            }

            return success;
        }

        /// <summary>
        /// The sheet options are always fetched, but the not-an-EPM-sheet flag is only cleared when
        /// the global auto-activate setting is on. When the setting is off, the options are left as
        /// they are.
        /// </summary>
        public static void AutoActiveEPMSheet(IOfficeConnectionContainer activeContainer)
        {
            SheetOptions opt = DocumentOptionsRepository.GetSheetOptions((IOfficeDocument)activeContainer);

            if (FPMXlGlobals.AutoActiveEPMSheet == true)
                opt.IsNotAnEPMSheet = false;
        }
        
        /// <summary>
        /// Silently logs on all user connections. Displays the UIConnectionCredentials of the user connections that cannot be log on silently.
        /// </summary>
        /// <param name="credentials"></param>
        public void InteractiveLogonToAllUnconnectedConnections(Credentials credentials, bool includeEvdreSheets)
        {
            List<IUserConnection> userConnectionsToConnect = UserConnectionManager.Instance.GetUserConnectionsToConnect(includeEvdreSheets);

            // A null or empty list means there is nothing to log on, so no dialog is shown.
            if (userConnectionsToConnect == null || userConnectionsToConnect.Count == 0)
                return;

            foreach (IUserConnection userConnection in userConnectionsToConnect)
            {
                string exclusiveConnectionUniqueId = ConnectionManager.ExtensionManager.GetExclusiveConnectionUniqueId(userConnection);

                // With shared server credentials, the given credentials are tried silently first.
                // The fallback to the dialog inside that call is only allowed when neither silent
                // connect nor silent mode is on. A silent success, or a dialog already shown by
                // that fallback, skips this connection's dialog.
                if (FPMXlGlobals.ShareServerCredentials)
                {
                    if (this.NonInteractiveLogon(userConnection, credentials, !FPMXlGlobals.SilentConnect && !FPMXlGlobals.IsOnSilentMode)
                        || (!FPMXlGlobals.SilentConnect && !FPMXlGlobals.IsOnSilentMode))
                        continue;
                }

                // Reached when credentials are not shared or the silent attempt returned false
                // without its dialog fallback.
                // Here the dialog may change the connection and may attempt logon without
                // credentials.
                InteractiveLogon(userConnection, true, true, false, null, exclusiveConnectionUniqueId);
            }
        }

        /// <summary>
        /// Performs an interactive logon with UIConnectionCredetials. This means this function blocks until it gets User Credentials and performs the logon.
        /// </summary>
        /// <param name="userConnection"></param>
        /// <param name="owner"></param>
        /// <returns></returns>
        bool InteractiveLogon(IUserConnection userConnection, System.Windows.Forms.Form owner)
        {
            IConnectionDescriptor connectionDescriptor = null;
            return InteractiveLogon(userConnection, owner, out connectionDescriptor);
        }

        /// <summary>
        /// The dialog may not switch to another connection here, and a logon without credentials is
        /// attempted when possible. The out descriptor is only set by the FireFly query selection
        /// in the private overload.
        /// </summary>
        bool InteractiveLogon(IUserConnection userConnection, System.Windows.Forms.Form owner, out IConnectionDescriptor connectionDescriptor)
        {
            if (userConnection == null)
                throw new ArgumentNullException("userConnection");

            _owner = owner;
            string exclusiveConnectionUniqueId = ConnectionManager.ExtensionManager.GetExclusiveConnectionUniqueId(userConnection);
            return (null != InteractiveLogon(userConnection, false, true, false, null, exclusiveConnectionUniqueId, out connectionDescriptor));
        }

        /// <summary>
        /// Performs an interactive logon with UIConnectionCredetials. This means this function blocks until it gets User Credentials and performs the logon.
        /// </summary>
        /// <param name="userConnection"></param>
        /// <returns></returns>
        public bool InteractiveLogon(IUserConnection userConnection)
        {
            return this.InteractiveLogon(userConnection, null);
        }

        public bool InteractiveLogon(IUserConnection userConnection, out IConnectionDescriptor connectionDescriptor)
        {
            return this.InteractiveLogon(userConnection, null, out connectionDescriptor);
        }

        public bool BPCInteractiveLogonWithSSO(IUserConnection userConnection, BPCCredentials ssoCredentials)
        {
            if (userConnection == null)
                throw new ArgumentNullException("userConnection");

            // The lambda casts the logon to ISSOLogon, so the state must build a logon that
            // implements it or the cast throws when the lambda runs.
            Action<ILogon> configureLogon = (ssoLogon) => ((ISSOLogon)ssoLogon).SSOCredentials = ssoCredentials;
            // A fixed id string is passed here instead of the one the extension manager would
            // derive from the connection.
            return (null != InteractiveLogon(userConnection, false, true, false, configureLogon, "NonExclusiveConnectionId"));
        }

        public IUserConnection InteractiveLogon(bool isBpcMode, Form owner, string exclusiveConnectionUniqueId)
        {
            // The default connection is dropped when it does not suit the current Office
            // application. It is also dropped in BPC mode when it is not a BPC10 connection, or
            // outside BPC mode when it is incompatible with the exclusive id. For example, a
            // default BPC10 connection in non-BPC mode survives only if it passes the exclusive-id
            // check.
            IUserConnection defaultUC = GetDefaultUserConnection();
            //we try to connect the "default" user connection in case there is one, otherwise we let the Logon form handle it

            ApplicationType appType = OfficeApplicationManager.OfficeApplication.GetApplicationType();
            if (defaultUC != null && !ConnectionManager.ExtensionManager.IsCompatible(defaultUC, appType.ToExtensionAppType()))
                defaultUC = null;
            if (defaultUC != null)
            {
                if (isBpcMode)
                {
                    if (!(defaultUC is BPC10UserConnection))
                        defaultUC = null;
                }
                else if (!ConnectionManager.ExtensionManager.IsCompatible(defaultUC, exclusiveConnectionUniqueId))
                {
                    defaultUC = null;
                }
            }

            _owner = owner;
            // The dialog may change connection and does not attempt a logon without credentials. A
            // null default makes the no-connection dialog state run.
            return InteractiveLogon(defaultUC, true, false, isBpcMode, null, exclusiveConnectionUniqueId);
        }

        public IUserConnection InteractiveLogon(bool isBpcMode, string exclusiveConnectionUniqueId)
        {
            return InteractiveLogon(isBpcMode, null, exclusiveConnectionUniqueId);
        }

        public bool InteractiveLogon(ConnectionDescriptor connectionDescriptor)
        {
            // If user is not in the persisted user connections, we get the default user connection
            // Warning: not implemented for Bpc
            IUserConnection userConnection = UserConnectionManager.Instance.TryGetPersistedUserConnection(connectionDescriptor);
            string exclusiveConnectionUniqueId = ConnectionManager.ExtensionManager.GetExclusiveConnectionUniqueId(userConnection);
            return (null != InteractiveLogon(userConnection, true, true, false, null, exclusiveConnectionUniqueId));
        }

        /// <summary>
        /// Performs an interactive logon with UIConnectionCredetials. This means this function blocks until it gets User Credentials and performs the logon.
        /// </summary>
        /// <param name="userConnection"></param>
        /// <param name="canChangeConnection"></param>
        /// <param name="attemptLogonIfNoCredentialsRequired"></param>
        /// <param name="isBpcMode"></param>
        /// <param name="configureLogon"></param>
        ///<param name="exclusiveConnectionUniqueId"></param>
        /// <returns></returns>
        private IUserConnection InteractiveLogon(IUserConnection userConnection, bool canChangeConnection, bool attemptLogonIfNoCredentialsRequired, bool isBpcMode, Action<ILogon> configureLogon, string exclusiveConnectionUniqueId)
        {
            IConnectionDescriptor connectionDescriptor = null;
            return InteractiveLogon(userConnection, canChangeConnection, attemptLogonIfNoCredentialsRequired, isBpcMode, configureLogon, exclusiveConnectionUniqueId, out connectionDescriptor);
        }

        private IUserConnection InteractiveLogon(IUserConnection userConnection, bool canChangeConnection, bool attemptLogonIfNoCredentialsRequired, bool isBpcMode, Action<ILogon> configureLogon, string exclusiveConnectionUniqueId, out IConnectionDescriptor connectionDescriptor)
        {

            // The out value stays null unless the FireFly branch below selects a query and
            // variables.
            connectionDescriptor = null;
            //true if the user connection is already opened 
            if ((userConnection != null) && ConnectionManager.IsConnectionOpened(userConnection.ConnectionDescriptor))
            {
                // An opened connection returns at once without a dialog. Only while a connection
                // change is under way, for a persisted, connected FireFly connection, is the user
                // first asked for a query and variables.
                if (FPMXlGlobals.IschangingConnection && userConnection.IsPersisted && userConnection.IsConnected && userConnection.ConnectionDescriptor.IsFireFly())
                {

                    connectionDescriptor = FireflyLogon.SelectQueryAndVariables(ConnectionManager.GetConnection(userConnection.ConnectionDescriptor), userConnection.ConnectionDescriptor);
                }


                return userConnection;
            }

            // The credentials object and dialog are rebuilt on every call, so nothing from an
            // earlier logon carries over.
            InitializeUi(userConnection, canChangeConnection, isBpcMode, exclusiveConnectionUniqueId);

            // && binds tighter than ||, so the no-connection state runs when there is no
            // connection at all, or when a BOE connection's reference data is invalid.
            if (userConnection == null || userConnection is BOEUserConnection && !BOEData.ReferenceIsValid)
            {
                CurrentState = new CredentialsDialogShownWithNoUserConnectionLogonControllerState(this);
            }
            else
            {
                CurrentState = new CredentialsDialogShownLogonControllerState(this, attemptLogonIfNoCredentialsRequired, configureLogon);
            }

            CurrentState.Execute();

            if (LogonSucess)
            {
                // Runs only on Office version 15 or later, when the saved flag changed and no
                // document was created or opened meanwhile. The start file is marked as saved
                // before it is closed, and the reference is then cleared.
                if (OfficeApplicationManager.OfficeApplication.GetVersion() >= 15 && EPMOpenSaveOfficeContainerProvider.HasSavedchanged && !EPMOpenSaveOfficeContainerProvider.NewOfficeDocumentCreated && !EPMOpenSaveOfficeContainerProvider.OfficeDocumentOpened)
                {
                    OfficeApplicationManager.SetSavedActiveDocument(OfficeApplicationManager.OfficeApplication.StartOfficeFile, true);
                    OfficeApplicationManager.OfficeApplication.StartOfficeFile.Close();
                    OfficeApplicationManager.OfficeApplication.StartOfficeFile = null;
                }

                //It used to update the current state of the sheet like the options, only have affect once. This doesn't need to reload every time you process a request.
                IOfficeConnectionContainer _activeContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                if (_activeContainer != null)
                {
                    _activeContainer.ReportsConnected();

                    if (_activeContainer is EPMExcelSheet)
                        AutoActiveEPMSheet(_activeContainer);
                }
            }


            if (LogonSucess == false)
                return null;

            // Returns the connection held by the credentials object rather than the argument, so a
            // dialog that allows changing the connection can return a different one.
            return UiConnectionCredentials.UserConnection;
        }


        /// <summary>
        /// Unlike the interactive paths, this one never checks whether the connection is already
        /// open. It always shows the dialog state with attempt-logon set. Without a configure
        /// action, the logon is only told not to fully connect.
        /// </summary>
        protected IConnection PartialConnect(IUserConnection userConnection, System.Windows.Forms.Form owner, Action<ILogon> configureLogon)
        {
            string exclusiveConnectionUniqueId = ConnectionManager.ExtensionManager.GetExclusiveConnectionUniqueId(userConnection);
            InitializeUi(userConnection, false, false, exclusiveConnectionUniqueId);

            if (configureLogon == null)
                CurrentState = new CredentialsDialogShownLogonControllerState(this, true, logon => logon.FullConnect = false);
            else
                CurrentState = new CredentialsDialogShownLogonControllerState(this, true, configureLogon);

            _owner = owner;
            CurrentState.Execute();

            // Reads the Connection of CurrentLogon after the state has run. The result is not
            // checked against LogonSucess here.
            return CurrentLogon.Connection;
        }


        /// <summary>
        /// Performs a partial interactive logon. This means that the controller does not add the connection as a persisted connection and 
        /// does not perform a full connect. This logon type is used when loading schedules and books that have a SubSetInfo node.
        /// 
        /// Return type is IConnection instead of IUserConnection since there can be differeing passwords that make it possible to get permission
        /// but getting a different IUserConnection for that session (EA vs FPM). IConnection does not have a 1to1 relationship between user connection
        /// and Connection.
        /// </summary>
        /// <param name="userConnection"></param>
        /// <param name="owner"></param>
        /// <returns>The connection used to get a Spreadsheet.</returns>
        public IConnection PartialConnect(IUserConnection userConnection, System.Windows.Forms.Form owner)
        {
            return this.PartialConnect(userConnection, owner, null);
        }

        public IConnection PartialConnect(IUserConnection userConnection)
        {
            return this.PartialConnect(userConnection, null);
        }

        public IConnection PartialConnectWithSSO(IUserConnection userConnection, BPCCredentials ssoCredentials)
        {
            if (userConnection == null)
                throw new ArgumentNullException("userConnection");

            // Both the SSO credentials and the partial-connect flag are set on the logon, because
            // a supplied configure action replaces the default one in PartialConnect.
            Action<ILogon> configureLogon = (ssoLogon) =>
            {
                ((ISSOLogon)ssoLogon).SSOCredentials = ssoCredentials;
                ssoLogon.FullConnect = false;
            };
            return this.PartialConnect(userConnection, null, configureLogon);
        }

        public IConnection LocalPartialConnect(LocalConnectionDescriptor conDesc, CubeInfo cubeInfo)
        {
            try
            {
                // The cube override is applied only while the persisted connection is looked up
                // and the partial connect runs. The finally block clears it even when that throws,
                // so later uses of the descriptor do not see it.
                conDesc.CubeInfoOverride = cubeInfo;
                IUserConnection userConnection = UserConnectionManager.Instance.TryGetPersistedUserConnection(conDesc);
                return PartialConnect(userConnection);
            }
            finally
            {
                conDesc.CubeInfoOverride = null;
            }

        }


        #region Auto Update

        /// <summary>
        /// Autoupdates the process.
        /// </summary>
        public void AutoUpdateProcess()
        {
            using (PerformanceTrace perfTrace = PerformanceTrace.StartMethodTrace("AutoUpdateProcess"))
            {
                // Needs a prior logon: a null CurrentLogon throws here, and a null updater means
                // there is nothing to install.
                IAutoUpdateController updater = CurrentLogon.AutoUpdateController;
                if (updater != null)
                {
                    try
                    {
                        //We must close the dialog since the installer uses a Forms.ProgressBar that must
                        //be physically deleted from the application
                        UiConnectionCredentials.Close();

                        //Launches the Installer window. Once the Installer launches, the update process is handled by it.
                        updater.InstallUpdate();
                    }
                    catch (Exception)
                    {
                        // On a failed install the updater disconnects and clears before the
                        // exception is rethrown to the caller.
                        updater.DisconnectAndClear();
                        throw;
                    }
                }
            }
        }
        #endregion


        private void InitializeUi(IUserConnection userConnection, bool canChangeConnection, bool isBpcMode, string exclusiveConnectionUniqueId)
        {
            // A fresh credentials object and dialog replace any earlier ones, and the dialog is
            // bound to the new object.
            UiConnectionCredentials = new UIConnectionCredentials(userConnection);
            UiConnectionCredentials.CanChangeUserConnection = canChangeConnection;
            UiConnectionCredentials.IsBPCMode = isBpcMode;
            UiConnectionCredentials.UserConnection = userConnection;
            UiConnectionCredentials.ExclusiveConnectionUniqueId = exclusiveConnectionUniqueId;
            UiConnectionCredentials.FreezeAll = true;
            ConnectionCredentialsDialog = new ConnectionCredentialsDialog {UIConnectionCredentials = UiConnectionCredentials};
        }

        private IUserConnection GetDefaultUserConnection()
        {
            List<IUserConnection> userConnectionList = UserConnectionManager.Instance.LoadAllUserConnections();
            if (userConnectionList == null || userConnectionList.Count == 0)
                return null;
            // FirstOrDefault returns null when no loaded connection has the id stored as the
            // default preference.
            return userConnectionList.FirstOrDefault(uc => uc.Id == UserPreferenceHelperBase.DefaultConnectionId);
        }
    }
}
