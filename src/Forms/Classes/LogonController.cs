/*
 * Drives sign-in through a credentials dialog using interchangeable states that also serve as the
 * logon's credentials service. The base state builds a logon, lets an optional hook configure it
 * and records whether Perform succeeded, and it answers credential requests with defaults. The
 * dialog-shown state runs that logon on a background thread that waits for the dialog to appear
 * and then blocks on wait handles whenever it needs the user. Meanwhile the dialog's thread
 * signals confirm or cancel and runs the actual connect calls. Changing the user connection aborts
 * the thread and starts a fresh one, and the no-connection state keeps the dialog open until a
 * connection is picked before handing over to the dialog-shown state.
 */
#pragma warning disable 169, 67

using System;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Common.Cryptography;
using FPMXLClient.Common.Exception;
using FPMXLClient.Connection;
using FPMXLClient.Context;
using FPMXLClient.Forms.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using Microsoft.Win32;

namespace FPMXLClient.Forms.Classes
{
    /// <summary>
    /// Its credential callbacks never prompt, so a logon run from this base connects without asking
    /// the user; subclasses override them to involve the dialog.
    /// </summary>
    public abstract class LogonControllerState : ILogonControllerState, ICredentialsService
    {
        #region Fields
        private Action<ILogon> _configureLogon;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Reads false, and ignores writes, while the context has no credentials dialog.
        /// </summary>
        public bool CredentialDialogVisibility
        {
            get { return this.Context != null && this.Context.ConnectionCredentialsDialog != null && this.Context.ConnectionCredentialsDialog.Visible; }
            set
            {
                if (this.Context != null && this.Context.ConnectionCredentialsDialog != null)
                    this.Context.ConnectionCredentialsDialog.Visible = value;
            }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Allows to customize logon process.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="configureLogon"></param>
        public LogonControllerState(LogonController context, Action<ILogon> configureLogon)
            : this(context)
        {
            this._configureLogon = configureLogon;
        }

        /// <summary>
        /// A context is required because every state reads the dialog and the UI credentials from
        /// it.
        /// </summary>
        public LogonControllerState(LogonController context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            this.Context = context;
        }
        #endregion Constructors

        #region Methods
        protected void ShowCredentialsDialog()
        {
            UIHelper.ShowDialog(this.Context.ConnectionCredentialsDialog, this.Context._owner);
        }
        #endregion Methods

        #region ILogonControllerState Members
        public LogonController Context { get; set; }

        /// <summary>
        /// The state passes itself as the credentials service, so the logon calls back into this
        /// object's overrides during Perform. The configure hook runs after creation and before
        /// Perform.
        /// </summary>
        public virtual void Execute()
        {
            Context.CurrentLogon = (Logon)Logon.CreateLogon(Context.UiConnectionCredentials.UserConnection, (ICredentialsService)this, Context.CheckForUpdate);

            if (_configureLogon != null)
                _configureLogon((ILogon)Context.CurrentLogon);

            this.Context.LogonSucess = Context.CurrentLogon.Perform();
        }

        public virtual void Initialize()
        {
        }

        public virtual void Clean()
        {
        }

        /// <summary>
        /// Default answer: no credentials and false, meaning the user supplied none.
        /// </summary>
        public virtual bool GetCredentialsFromUser(bool showLanguage, ref Common.Credentials credentials)
        {
            credentials = null;
            return false;
        }

        public virtual void ConnectionFailed(Exception ex, ConnectionFailedResult result) { }

        public virtual void ConnectionCanceled() { }

        public virtual bool ShouldConnectWithNoUserCredentialsRequired()
        {
            return true;
        }

        /// <summary>
        /// Runs the connect action on the calling thread and returns its exception instead of
        /// throwing; null means it completed.
        /// </summary>
        public virtual Exception DoConnect(Action connect)
        {
            try
            {
                connect();
            }
            catch (Exception ex)
            {
                return ex;
            }

            return null;
        }

        public virtual object CustomAction(string customActionName, params object[] actionParameters)
        {
            // No custom actions defined at this level
            return null;
        }
        #endregion ILogonControllerState Members
    }

    /// <summary>
    /// Keeps the dialog showing while the logon runs on Context.LogonThread; that thread and the
    /// dialog's UI thread coordinate through the two AutoResetEvents and the flags below.
    /// </summary>
    public class CredentialsDialogShownLogonControllerState : LogonControllerState
    {
        #region Fields
        private System.Threading.AutoResetEvent _launchLogonProcess;
        private System.Threading.AutoResetEvent _credentialsConfirmedOrCanceled;
        /// <summary>
        /// Written on the UI thread by the confirm or cancel handler just before the event is set,
        /// and read by the logon thread after its wait returns.
        /// </summary>
        private bool _credentialsConfirmed;
        /// <summary>
        /// Set by any reported failure; once it is true, the no-credentials path stops connecting
        /// silently and waits for the user.
        /// </summary>
        private bool _connectionFailedOnce;
        /// <summary>
        /// When true, the first attempt runs without asking for credentials while the dialog stays
        /// transparent; it is cleared on cancel and after the user connection changes.
        /// </summary>
        private bool _attemptLogonIfNoCredentialsRequired;
        #endregion Fields

        #region Constructors
        public CredentialsDialogShownLogonControllerState(LogonController context, bool attemptLogonIfNoCredentialsRequired)
            : this(context, attemptLogonIfNoCredentialsRequired, null)
        {
        }

        /// <summary>
        /// Allows to customize logon process
        /// </summary>
        /// <param name="context"></param>
        /// <param name="attemptLogonIfNoCredentialsRequired"></param>
        /// <param name="configureLogon"></param>
        public CredentialsDialogShownLogonControllerState(LogonController context, bool attemptLogonIfNoCredentialsRequired, Action<ILogon> configureLogon)
            : base(context, configureLogon)
        {
            this._attemptLogonIfNoCredentialsRequired = attemptLogonIfNoCredentialsRequired;
        }
        #endregion Constructors

        #region ILogonControllerState Members
        /// <summary>
        /// Must run before Execute so that connection changes, confirm and cancel reach this state;
        /// Clean removes the same handlers plus the Shown handler that Execute adds.
        /// </summary>
        public override void Initialize()
        {
            Context.UiConnectionCredentials.PropertyChanged += UIConnectionCredentials_PropertyChanged;
            Context.UiConnectionCredentials.CredentialsConfirmed += UiConnectionCredentials_CredentialsConfirmed;
            Context.UiConnectionCredentials.CredentialsCanceled += UiConnectionCredentials_CredentialsCanceled;
        }

        public override void Clean()
        {
            Context.UiConnectionCredentials.PropertyChanged -= UIConnectionCredentials_PropertyChanged;
            Context.UiConnectionCredentials.CredentialsConfirmed -= UiConnectionCredentials_CredentialsConfirmed;
            Context.UiConnectionCredentials.CredentialsCanceled -= UiConnectionCredentials_CredentialsCanceled;
            Context.ConnectionCredentialsDialog.Shown -= ConnectionCredentialsDialog_Shown;
        }

        /// <summary>
        /// The thread starts first but blocks until the dialog's Shown event sets the launch event,
        /// so the logon never runs before the dialog is on screen.
        /// </summary>
        public override void Execute()
        {
            // launch logon thread
            this.LaunchLogonThread();

            Context.ConnectionCredentialsDialog.Shown += ConnectionCredentialsDialog_Shown;

            // hide dialog until user info is retrieved
            if (_attemptLogonIfNoCredentialsRequired)
                Context.ConnectionCredentialsDialog.Opacity = 0;

            // show dialog
            ShowCredentialsDialog();
        }
        #endregion ILogonControllerState Members

        #region Methods
        private void LaunchLogonThread()
        {
            // The UI is locked before the thread starts: everything is frozen, credential and
            // language entry are off, and the fields are emptied.
            this.Context.UiConnectionCredentials.FreezeAll = true;
            this.Context.UiConnectionCredentials.CanConfirm = true;
            this.Context.UiConnectionCredentials.CanEnterCredentials = false;
            this.Context.UiConnectionCredentials.CanEnterLanguage = false;
            this.Context.UiConnectionCredentials.Credentials.SetFromCredentials(new Common.Credentials(null, null, null));
            // The event starts signaled when the dialog is already visible, as when resuming after
            // a connection change, because Shown will not fire again; otherwise the thread waits
            // for Shown.
            this._launchLogonProcess = new System.Threading.AutoResetEvent(this.Context.ConnectionCredentialsDialog.Visible);

            // launch credentials retrieval process
            this.Context.LogonThread = new System.Threading.Thread(this.StartLogon);
            // A background thread does not keep the process alive while it waits.
            this.Context.LogonThread.IsBackground = true;
            this.Context.LogonThread.Start();
        }

        private void StartLogon()
        {
            try
            {
                // wait until logon can start
                this._launchLogonProcess.WaitOne();

                // Runs the whole logon on this thread; the credential callbacks below block it
                // whenever the user must act.
                base.Execute();

                // close dialog if logon process was successful
                this.Context.UiConnectionCredentials.Close();
            }
            catch (System.Threading.ThreadAbortException)
            {
                // thanks to using Thread.Abort, the finally clause will get executed if there's one, according to the following msdn article: 
                // http://msdn.microsoft.com/en-us/library/aa719732.aspx
                // "If there is a finally clause, Thread.Abort raises ThreadAbortException inside the finally clause."

                // even though ThreadAbortException is being consumed in this catch clause, once the finally clause has been reached, the exception will be automatically rethrown;
                // in order to prevent ThreadAbortException to propagate further up the call stack, we need to call Thread.ResetAbort
                System.Threading.Thread.ResetAbort();
            }
            catch (AutoUpdateException)
            {
                // Marshalled to the dialog's thread because the update process, and any error it
                // reports, work with the UI.
                this.Context.ConnectionCredentialsDialog.Invoke((MethodInvoker)(() => AutoUpdateProcess()));
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);

                // The error is logged here and then reported on the dialog's thread, since the
                // controls belong to that thread.
                this.Context.ConnectionCredentialsDialog.Invoke((MethodInvoker)(() => this.ExceptionInLogonThread(ex)));
            }
        }

        private void ConnectionCredentialsDialog_Shown(object sender, EventArgs e)
        {
            this._launchLogonProcess.Set();
        }

        /// <summary>
        /// Both flags are reset so that the new connection is always asked for credentials and its
        /// failures are counted afresh; a new logon thread then starts.
        /// </summary>
        public void ResumeAfterUserConnectionChanged()
        {
            // cannot ensure that connection will be successful without reading credentials as they are being read from UI and not persistence anymore
            this._attemptLogonIfNoCredentialsRequired = false;
            this._connectionFailedOnce = false;

            this.LaunchLogonThread();
        }

        /// <summary>
        /// It should be called in a thread that isn't credentials dialog thread.
        /// </summary>
        /// <returns></returns>
        private bool MakeLogonThreadWaitForUIToConfirmOrCancelCredentials()
        {
            // Waiting on the dialog's own thread would block the very handlers that release the
            // wait.
            if (System.Threading.Thread.CurrentThread != this.Context.LogonThread)
                throw new Exception("This method should be called from the logon thread.");

            // execution will resume only after credentials have been confirmed or dialog has been closed

            // otherwise Control is not valid
            this.Context.ConnectionCredentialsDialog.Invoke((Action)(() =>
            {
                // Makes a dialog that was hidden for a silent attempt visible; it goes through
                // Invoke because the control belongs to the UI thread.
                this.Context.ConnectionCredentialsDialog.Opacity = 1;
            }));

            this.Context.UiConnectionCredentials.FreezeAll = false;

            // wait for credentials cancelled or confirmed
            this._credentialsConfirmedOrCanceled = new System.Threading.AutoResetEvent(false);
            // A fresh unsignaled event for each wait discards any confirm or cancel raised while
            // the logon thread was not waiting. Before the first wait the handlers ignore clicks,
            // because the field is still null.
            this._credentialsConfirmedOrCanceled.WaitOne();

            // freeze controls again
            this.Context.UiConnectionCredentials.FreezeAll = true;

            return this._credentialsConfirmed;
        }

        private void UiConnectionCredentials_CredentialsCanceled(object sender, EventArgs e)
        {
            if (this._credentialsConfirmedOrCanceled != null)
            {
                this._credentialsConfirmed = false;
                this._credentialsConfirmedOrCanceled.Set();
            }
        }

        private void UiConnectionCredentials_CredentialsConfirmed(object sender, EventArgs e)
        {
            if (this._credentialsConfirmedOrCanceled != null)
            {
                this._credentialsConfirmed = true;
                this._credentialsConfirmedOrCanceled.Set();
            }
        }

        /// <summary>
        /// Must be called off the dialog's thread. It prefills the last user name, decrypted, when
        /// that preference is on, and otherwise the passed credentials or empty ones. On confirm
        /// the ref value becomes what the user entered; on cancel it is null, the UI is closed and
        /// false is returned.
        /// </summary>
        public override bool GetCredentialsFromUser(bool showLanguage, ref Common.Credentials credentials)
        {
            if (!this.Context.ConnectionCredentialsDialog.InvokeRequired)
                throw new Exception("Logon process should not occur in the same thread as the one that owns the credentials dialog.");

            this.Context.UiConnectionCredentials.CanEnterLanguage = showLanguage;
            this.Context.UiConnectionCredentials.CanEnterCredentials = true;

            if (UserPreferenceHelperBase.PreserveLastUserName && !UserPreferenceHelperBase.LastUserName.IsNullOrEmpty())
                this.Context.UiConnectionCredentials.Credentials.SetFromCredentials(new Common.Credentials(StringEncryption.Decrypt(UserPreferenceHelperBase.LastUserName), null, null));
            else
                this.Context.UiConnectionCredentials.Credentials.SetFromCredentials(credentials ?? new Common.Credentials(null, null, null));

            // logon process will wait until UI confirms or cancels credentials
            bool result = this.MakeLogonThreadWaitForUIToConfirmOrCancelCredentials();

            // local credentials must be set to null
            credentials = null;

            if (result)
            {
                credentials = Context.UiConnectionCredentials.Credentials.GetCrendentials();

                return true;
            }
            else
            {
                Context.UiConnectionCredentials.Close();

                return false;
            }
        }

        /// <summary>
        /// Every failure is counted, but silent failures and a user cancel of application loading
        /// show nothing; any other failure shows an error dialog owned by the credentials dialog.
        /// </summary>
        public override void ConnectionFailed(Exception ex, ConnectionFailedResult result)
        {
            _connectionFailedOnce = true;

            if (result.SilentException)
                return;

            if (ex is EPMUserCancelApplicationLoadingException)
                return;

            this.Context.ConnectionCredentialsDialog.Invoke((MethodInvoker)(() => ErrorMessageHelper.ShowErrorDialog(this.Context.ConnectionCredentialsDialog, SeverityIcon.Error, ex)));
        }

        public override void ConnectionCanceled()
        {
            // if user-connection cannot be established due to a cancellation, not possible to attempt sth
            _attemptLogonIfNoCredentialsRequired = false;
        }

        /// <summary>
        /// Credentials and language are cleared first. Example: a first call with silent logon
        /// allowed and no failure yet returns true without involving the user; after a failure, or
        /// when silent logon is off, it waits for the user and returns whether they confirmed.
        /// </summary>
        public override bool ShouldConnectWithNoUserCredentialsRequired()
        {
            // no language and credentials provided at this point
            Context.UiConnectionCredentials.Credentials.SetFromCredentials(new Common.Credentials(null, null, null));
            Context.UiConnectionCredentials.CanEnterLanguage = false;

            // if logon process failed to connect at least once and wasn't canceled, should not try to attempt again ;)
            if (!_connectionFailedOnce && _attemptLogonIfNoCredentialsRequired)
                return true;

            // otherwise need to wait for user to confirm or cancel
            MakeLogonThreadWaitForUIToConfirmOrCancelCredentials();

            return _credentialsConfirmed;
        }

        /// <summary>
        /// The connect action runs synchronously on the dialog's thread through Invoke; its
        /// exception is captured in the closure and handed back to the logon thread.
        /// </summary>
        public override Exception DoConnect(Action connect)
        {
            Exception exception = null;

            this.Context.ConnectionCredentialsDialog.Invoke((Action)(() =>
            {
                exception = this.DoConnectDelegate(connect);
            }));

            return exception;
        }

        private Exception DoConnectDelegate(Action connect)
        {
            return base.DoConnect(connect);
        }

        private void UIConnectionCredentials_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var uiConnectionCredentials = (UIConnectionCredentials)sender;

            // A new user connection makes the running logon obsolete, so it is aborted (see the
            // abort handling in StartLogon) and a new thread is launched for the new connection.
            if (e.PropertyName == PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.UserConnection))
            {
                if (Context.LogonThread != null)
                    Context.LogonThread.Abort();

                this.ResumeAfterUserConnectionChanged();
            }
        }

        /// <summary>
        /// The error is always shown first. After that, either the unexpected-error state takes
        /// over and runs, or the credentials UI is closed.
        /// </summary>
        private void ExceptionInLogonThread(Exception ex)
        {
            ErrorMessageHelper.ShowErrorDialog(Context.ConnectionCredentialsDialog, SeverityIcon.Error, ex);

            if (ex != null && Context.UiConnectionCredentials.CanChangeUserConnection)
            {
                Context.CurrentState = new UnexpectedErrorInLogonProcessLogonControllerState(Context, this);
                Context.CurrentState.Execute();
            }
            else
            {
                this.Context.UiConnectionCredentials.Close();
            }
        }

        /// <summary>
        /// Failures of the update process go through the same error path as logon failures.
        /// </summary>
        private void AutoUpdateProcess()
        {
            try
            {
                this.Context.AutoUpdateProcess();
            }
            catch (Exception ex)
            {
                this.ExceptionInLogonThread(ex);
            }
        }
        #endregion Methods
    }

    /// <summary>
    /// Used when no user connection exists yet: the user can only cancel or pick a connection, and
    /// picking one hands over to the dialog-shown state.
    /// </summary>
    public class CredentialsDialogShownWithNoUserConnectionLogonControllerState : LogonControllerState
    {
        #region Constructors
        public CredentialsDialogShownWithNoUserConnectionLogonControllerState(LogonController context)
            : base(context)
        { }
        #endregion Constructors

        #region ILogonControllerState Members
        public override void Initialize()
        {
            Context.UiConnectionCredentials.PropertyChanged += UiConnectionCredentials_PropertyChanged;
            Context.UiConnectionCredentials.CredentialsCanceled += UiConnectionCredentials_CredentialsCanceled;
        }

        public override void Clean()
        {
            Context.UiConnectionCredentials.PropertyChanged -= UiConnectionCredentials_PropertyChanged;
            Context.UiConnectionCredentials.CredentialsCanceled -= UiConnectionCredentials_CredentialsCanceled;
        }

        /// <summary>
        /// Controls are unfrozen so that cancel and connection selection work, while confirm stays
        /// off because there is nothing to log on to yet.
        /// </summary>
        public override void Execute()
        {
            // unfreeze all controls (necessary to be able to cancel the dialog)
            Context.UiConnectionCredentials.FreezeAll = false;

            // disable confirm
            Context.UiConnectionCredentials.CanConfirm = false;

            // show dialog
            ShowCredentialsDialog();
        }
        #endregion ILogonControllerState Members

        #region Methods
        private void UiConnectionCredentials_CredentialsCanceled(object sender, EventArgs e)
        {
            Context.UiConnectionCredentials.Close();
        }

        private void UiConnectionCredentials_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var uic = (UIConnectionCredentials)sender;

            if (e.PropertyName == PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.UserConnection))
            {
                // A cleared connection is ignored and the dialog stays in this state.
                if (uic.UserConnection == null)
                    return;

                // False means the newly chosen connection is never logged on silently.
                // ResumeAfterUserConnectionChanged starts the logon thread, and its launch event
                // starts signaled because the dialog is already visible.
                var state = new CredentialsDialogShownLogonControllerState(Context, false);
                Context.CurrentState = state;
                state.ResumeAfterUserConnectionChanged();
            }
        }
        #endregion Methods
    }
}
