/*
 * Logs a user into a BOE server and turns the resulting session into an SSO token, and can later
 * log out a session from its serialized form. GenerateSSOSecurityToken gets credentials from the
 * injected ISSOSecurityBuilder and switches to Windows integrated authentication for an Active
 * Directory login with an empty user name. When the server requires it, the method loops through
 * the IBOEChangePasswordService until a change succeeds or the service stops. Each DSWSException
 * passes through Wrap, which logs it and turns it into a BOELoginFailedException.
 */
using System;
using System.Net;
using System.Security.Principal;
using BusinessObjects.DSWS.Session;
using Gartero.InformationDelivery.CustomData;
using FPMXLClient;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Logging;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using BusinessObjects.DSWS;


namespace FPMXLClient.Utils
{
    public class SSOSecurityTokenProvider
    {
        private ISSOSecurityBuilder _ssoSecurityBuilder;
        private IBOEChangePasswordService _boeChangePasswordService;

        /// <summary>
        /// Used when no service is supplied. GetPassword returns false at once, so ChangePassword
        /// tries no change and the token is built from the session as it is.
        /// </summary>
        public class DefaultBOEChangePasswordService : IBOEChangePasswordService
        {
            #region IBOEChangePasswordService Members

            public bool GetPassword(string user, out string oldPassword, out string newPassword)
            {
                oldPassword = null;
                newPassword = null;
                return false;
            }

            public void ExceptionWhileChangingPassword(Exception ex)
            {
            }

            #endregion
        }

        public SSOSecurityTokenProvider(ISSOSecurityBuilder ssoSecurityBuilder,
            IBOEChangePasswordService boeChangePasswordService)
        {
            if (ssoSecurityBuilder == null)
            {
                throw new ArgumentNullException("ssoSecurityBuilder");
            }

            // A null password service is replaced by the default, so _boeChangePasswordService is
            // never null here; a null builder is rejected.
            _boeChangePasswordService = boeChangePasswordService ?? new DefaultBOEChangePasswordService();
            _ssoSecurityBuilder = ssoSecurityBuilder;
        }

        /// <summary>
        /// Logs out a session given in serialized form. Null or empty input returns at once. Other
        /// failures, including a missing server name or a wrapped DSWSException, are caught by the
        /// outer block and logged as a warning, and are not passed to the caller.
        /// </summary>
        public static void ReleaseBoeSession(string boeSerializedSession)
        {
            //When user fails to be loggged in, the boeSerializedSession is not null and when boeSession Logout, the exception BusinessObjects.DSWS.DSWSException will be thrown. 
            try
            {
                if (string.IsNullOrEmpty(boeSerializedSession))
                {
                    return;
                }

                //Retreve the BOE server name
                string boeServerName = UserPreferenceHelperBase.BOEServer;

                if (string.IsNullOrEmpty(boeServerName))
                {
                    throw new MissingBOEServerNameException("Missing BOE server name", null);
                }

                string boeSessionWebServicesUrl = BOEUtil.GetBOESessionWebServicesUrl(boeServerName);

                ////Create a boeConnection
                BusinessObjects.DSWS.Connection boeConnection = new BusinessObjects.DSWS.Connection(boeSessionWebServicesUrl);

                ////Create a session
                var boeSession = new Session(boeConnection);

                try
                {
                    //Login with the Serialized Session object of an existing BOE session
                    boeSession.loginWithSerializedSession(boeSerializedSession, null);
                    // The session is restored from its serialized form only so that it can be
                    // logged out.
                    boeSession.Logout();
                }
                catch (BusinessObjects.DSWS.DSWSException ex)
                {
                    // Wrap logs the error first; the exception it returns is then caught below and
                    // logged again as a warning.
                    throw Wrap(ex);
                }
            }
            catch (Exception exception)
            {
                //Only log, and do nothing here, because user can't do anything except send it to the technical service.
                LogTraceHelper.Warn(LoggingCategory.Connection, exception, "An error occurs while trying to release the BOE session");
            }
        }

        /// <summary>
        /// The server-name check throws MissingBOEServerNameException to the caller here, unlike in
        /// ReleaseBoeSession. A failed login reaches the caller as the BOELoginFailedException
        /// built by Wrap.
        /// </summary>
        public Gartero.InformationDelivery.CustomData.boeSsoToken GenerateSSOSecurityToken(string user, string pwd,
            out Session boeSession)
        {
            //Retreve the BOE server name
            string boeServerName = UserPreferenceHelperBase.BOEServer;

            if (string.IsNullOrEmpty(boeServerName))
            {
                throw new MissingBOEServerNameException("Missing BOE server name", null);
            }

            string boeSessionWebServicesUrl = BOEUtil.GetBOESessionWebServicesUrl(boeServerName);

            var credential =
                _ssoSecurityBuilder.GetCredentials(user, pwd) as EnterpriseCredential;
            ////Create a boeConnection
            var boeConnection = new BusinessObjects.DSWS.Connection(boeSessionWebServicesUrl);
            bool isSSO = false;
            //If user and password input is blank, using windows authentication
            if (credential.AuthType == BoeEnterPriseCredentialAuthType.secWinAD.ToString() && string.IsNullOrEmpty(user))
            {
                isSSO = true;
                boeConnection.Credentials = CredentialCache.DefaultCredentials; ;
                boeConnection.IsKerberosAuthenticationEnabled = true;
            }
            ////Create a session
            boeSession = new Session(boeConnection);

            SessionInfo sessionInfo;

            try
            {
                sessionInfo = boeSession.Login(credential);
            }
            catch (BusinessObjects.DSWS.DSWSException ex)
            {
                throw Wrap(ex);
            }

            // The password change runs on the same session before the token is built; the token
            // still carries the serialized session from the login result.
            if (sessionInfo.MustChangePassword)
            {
                ChangePassword(boeSession, user);
            }

            string serializedSession = sessionInfo.SerializedSession;
            ////Generate SSO token.
            var ssoToken = new boeSsoToken();
            // Each token gets a new GUID as its id.
            ssoToken.id = Guid.NewGuid().ToString();
            if (isSSO)
            {
                var windowsIdentity =  WindowsIdentity.GetCurrent();
                ssoToken.uid = windowsIdentity.Name;
            }
            else
            {
                ssoToken.uid= user;
            }
            ssoToken.usercuid = sessionInfo.UserCUID;
            ssoToken.boesession = serializedSession;
            string strXmlData;
            string strDataBase64;
            var passportHelper = new SAPPassportHelper();
            passportHelper.GetPassport(out strXmlData, out strDataBase64);
            // A null passport string from SAPPassportHelper is stored as an empty string.
            ssoToken.sapPassport = strDataBase64 ?? string.Empty;
            return ssoToken;
        }

        /// <summary>
        /// Repeats until the service returns false or a change succeeds. A DSWSException is wrapped
        /// and passed to ExceptionWhileChangingPassword, and the service is asked again. For
        /// example, a wrong old password leads to another request, while a cancelled request ends
        /// the loop with no change. Other exception types are not caught here.
        /// </summary>
        private void ChangePassword(Session boeSession, string user)
        {
            string oldPassword, newPassword;

            while (_boeChangePasswordService.GetPassword(user, out oldPassword, out newPassword))
            {
                try
                {
                    boeSession.ChangePassword(oldPassword, newPassword);
                }
                catch (BusinessObjects.DSWS.DSWSException ex)
                {
                    var e = Wrap(ex);
                    _boeChangePasswordService.ExceptionWhileChangingPassword(e);
                    continue;
                }

                break;
            }
        }

        /// <summary>
        /// Logs the DSWS error twice, first as the exception and then as its cause fields. It
        /// returns the BOELoginFailedException instead of throwing it, with Details built from the
        /// cause id and message; each caller decides whether to throw.
        /// </summary>
        public static Exception Wrap(BusinessObjects.DSWS.DSWSException ex)
        {            
            LogTraceHelper.Error(LoggingCategory.Temp, ex);
            LogTraceHelper.Error(LoggingCategory.Temp, string.Format("{0} - {1} - {2} - {3}", ex.CauseID, ex.CauseException, ex.CauseMessage, ex.CauseDetail));
            return new BOELoginFailedException(ex.Message, ex)
            {
                Details =
                    ExceptionHelper.FormatAsDetails(ex, string.Format("{0} - {1}", ex.CauseID, ex.CauseMessage))
            }; 
        }
    }

    public class InteractiveBOEChangePasswordService : IBOEChangePasswordService
    {
        #region IBOEChangePasswordService Members

        public bool GetPassword(string user, out string oldPassword, out string newPassword)
        {
            oldPassword = null;
            newPassword = null;

            // The passwords are read from the form inside the using block, before it is disposed.
            // Any result other than OK returns false with both passwords null, which ends the
            // change loop.
            using (var form = new ChangePasswordDialogForm(user))
            {
                if (UIHelper.ShowDialog(form) != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }

                oldPassword = form.OldPassword;
                newPassword = form.NewPassword;
            }

            return true;
        }

        public void ExceptionWhileChangingPassword(Exception ex)
        {
            // Shows a warning dialog; ChangePassword then asks for the passwords again.
            ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.IDSE_ERR_TITLE_WARNING, ex);
        }

        #endregion
    }
}
