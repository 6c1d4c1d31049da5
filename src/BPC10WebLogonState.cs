/*
 * Handles browser-based logon. It starts with web-type credentials, and when web connection is
 * enabled and the credentials are SAML it shows a SAML logon dialog on the UI thread to collect
 * session information. A dialog that yields no SAML information raises CancelException, one that
 * yields information without session data raises an error, and an unauthorized failure hands state
 * selection back to the context.
 */
using System;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.BPCProxy.Session;
using FPMXLClient.Common.Connection;
using FPMXLClient.BPCProxy.Common.Wcf;
using WPFUILayer.ViewModel.Logon;
using System.Windows.Forms;
using WPFUILayer.View;
using WPFUILayer.Helpers;
using FPMXLClient.Common.Properties;

namespace FPMXLClient
{
    public class BPC10WebLogonState : LogonState<BPC10Logon>
    {
        /// <summary>
        /// Instantiates this logon state.
        /// </summary>
        /// <param name="context">The context.</param>
        public BPC10WebLogonState(BPC10Logon context) : base(context)
        {

        }

        #region LogonState implementation

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            var myval = new RequiresUserCredentialsResult(false, false, BPCCredentials.CreateWithWebCredentialsType());

            return myval;
        }

        public override void ProcessCredentialsBeforeConnect(bool providedByUser, ref Common.Credentials credentials)
        {
            BPCCredentials samlCredentials = credentials as BPCCredentials;

            // Only SAML BPCCredentials with web connection enabled open the dialog; other
            // credentials pass through unchanged.
            if (FPMXlGlobals.ActivateWebConnection &&
                samlCredentials != null &&
                samlCredentials.CredentialsType == HttpCustomClientCredentialType.SAML)
            {
                bool performed = false;
                // The dialog runs on the UI thread; performed is set inside the delegate and read
                // after the call.
                ThreadHelper.ExecuteOnUIThread(() =>
                {
                    SamlLogonViewModel viewModel = new SamlLogonViewModel(Context.UserConnection);
                    SamlLogonView view = new SamlLogonView(viewModel);

                    try
                    {
                        if (view.ShowDialog(false) == DialogResult.OK)
                        {
                            samlCredentials.SAMLInformation = viewModel.SamlInformation;
                            // Success needs both an OK result and non-empty XmlSessionInfo; an OK
                            // with empty session info leaves performed false.
                            if (samlCredentials.SAMLInformation != null && !String.IsNullOrEmpty(samlCredentials.SAMLInformation.XmlSessionInfo))
                                performed = true;
                        }
                        else performed = false;
                    }
                    finally
                    {
                        // Cleanup runs whether the dialog returns or throws.
                        viewModel.Cleanup();
                    }
                });

                if (performed == false)
                {
                    // Null SAMLInformation means nothing was received and is treated as a cancel;
                    // otherwise the received information lacked session data and a general error
                    // is raised.
                    if (samlCredentials.SAMLInformation == null)
                    {
                        throw new CancelException(); // if was cancelled 
                    }
                    else throw new Exception(Resources.Web_Authentication_Error);
                }
            }
        }

        public override ConnectionFailedResult ConnectionFailed(System.Exception ex)
        {
            if (!(ex is UnauthorizedException))
            {
                return new ConnectionFailedResult(isLooping: false, silentException: false);
            }

            // The context chooses the next state, and the silent result hides this failure from
            // the user.
            Context.InitializeLogonState();

            return new ConnectionFailedResult(isLooping: false, silentException: true);
        }

        #endregion

    }
}
