/*
 * Handles the logon-controller state after an unexpected logon error. It disables confirming,
 * entering credentials and choosing a language on the credentials UI, and clears FreezeAll. It
 * then waits for one of two events: a cancel marks the logon as failed and closes the dialog, and
 * a non-null user connection hands control back to the credentials-dialog state it was given. The
 * constructor attaches both handlers, so Clean must run to detach them before the state is
 * dropped.
 */
using System;
using System.ComponentModel;
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient.Forms.Classes
{
    public class UnexpectedErrorInLogonProcessLogonControllerState : LogonControllerState
    {
        private CredentialsDialogShownLogonControllerState _stateToResume;

        public UnexpectedErrorInLogonProcessLogonControllerState(LogonController context,
            CredentialsDialogShownLogonControllerState stateToResume) : base(context)
        {
            _stateToResume = stateToResume;
            context.UiConnectionCredentials.CredentialsCanceled += UiConnectionCredentials_CredentialsCanceled;
            context.UiConnectionCredentials.PropertyChanged += UIConnectionCredentials_PropertyChanged;
        }

        public override void Clean()
        {
            Context.UiConnectionCredentials.CredentialsCanceled -= UiConnectionCredentials_CredentialsCanceled;
            Context.UiConnectionCredentials.PropertyChanged -= UIConnectionCredentials_PropertyChanged;
        }

        public override void Execute()
        {
            Context.UiConnectionCredentials.CanConfirm = false;
            Context.UiConnectionCredentials.CanEnterCredentials = false;
            Context.UiConnectionCredentials.CanEnterLanguage = false;
            Context.UiConnectionCredentials.FreezeAll = false;
        }

        private void UiConnectionCredentials_CredentialsCanceled(object sender, EventArgs e)
        {
            Context.LogonSucess = false;
            Context.UiConnectionCredentials.Close();
        }

        private void UIConnectionCredentials_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var credentials = (UIConnectionCredentials)sender;
            // The property name is resolved from the lambda, so renaming UserConnection keeps this
            // comparison in sync.
            if (e.PropertyName == PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.UserConnection))
            {
                if (credentials.UserConnection == null)
                {
                    return;
                }

                // The controller's current state is switched before resuming, so the resumed state
                // runs as the active one; this state's handlers stay attached until Clean is
                // called.
                Context.CurrentState = _stateToResume;
                _stateToResume.ResumeAfterUserConnectionChanged();
            }
        }
    }
}
