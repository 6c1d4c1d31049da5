using System;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using FPMXLClient.Common;
using FPMXLClient.Common.Exception;
using FPMXLClient.Connection;
using FPMXLClient.Context;
using FPMXLClient.Context.Model;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.Utils;

namespace FPMXLClient
{
    #region Ldap For FC Login

    /// <summary>
    /// This class contains Ldap behavior for FC for Local Logon/Trace mode.
    /// </summary>
    public class LdapBOEAuthenticationForFCLocalLogonState : LdapBOEAuthenticationBaseLogonState
    {
        public LdapBOEAuthenticationForFCLocalLogonState(LocalLogon context) : base(context)
        {
        }
    }

    #endregion Ldap For FC Login

    #region Ldap For PCM Login

    /// <summary>
    /// This class contains Ldap behavior for PCM for Local Logon/Trace mode.
    /// </summary>
    public class LdapBOEAuthenticationForPCMLocalLogonState : LdapBOEAuthenticationBaseLogonState
    {
        public LdapBOEAuthenticationForPCMLocalLogonState(LocalLogon context) : base(context)
        {
        }
    }

    #endregion Ldap For PCM Login

    #region Ldap For SSM Login

    /// <summary>
    /// This class contains Ldap behavior for SSM for Local Logon/Trace mode.
    /// </summary>
    public class LdapBOEAuthenticationForSSMLocalLogonState : LdapBOEAuthenticationBaseLogonState
    {
        public LdapBOEAuthenticationForSSMLocalLogonState(LocalLogon context) : base(context)
        {
        }
    }

    #endregion Ldap For SSM Login

    #region Ldap For BPCMS Login

    /// <summary>
    /// This class contains Ldap behavior for BPCMS for local logon/trace mode.
    /// </summary>
    public class LdapBOEAuthenticationForBPCMSLocalLogonState : LdapBOEAuthenticationBaseLogonState
    {
        public LdapBOEAuthenticationForBPCMSLocalLogonState(LocalLogon context) : base(context)
        {
        }
    }

    #endregion Ldap For BPCMS Login

    #region Ldap For BPCNW Login

    /// <summary>
    /// This class contains Ldap behavior for BPCNW for local Logon/Trace mode.
    /// </summary>
    public class LdapBOEAuthenticationForBPCNWLocalLogonState : LdapBOEAuthenticationBaseLogonState
    {
        public LdapBOEAuthenticationForBPCNWLocalLogonState(LocalLogon context) : base(context)
        {
        }
    }

    #endregion Ldap For BPCNW Login

    #region Ldap For SAP BW Login

    /// <summary>
    /// This class contains Ldap behavior for SapBW for local login/trace mode.
    /// </summary>
    public class LdapBOEAuthenticationForSAPBWLocalLogonState : LdapBOEAuthenticationBaseLogonState
    {
        public LdapBOEAuthenticationForSAPBWLocalLogonState(LocalLogon context) : base(context)
        {
        }
    }

    #endregion Ldap For SAP BW Login

    #region OraApps Login

    /// <summary>
    /// This class contains Oracle Apps behavior.
    /// It uses the Oracle Apps SSO security builder to log in to BOE.
    /// </summary>
    public class OraAppsBOEAuthenticationBaseLocalLogonState : BOEAuthenticationBaseLocalLogonState
    {
        #region Private Fields

        OraAppsCredentialSSOSecurityBuilder _oraAppsCredentialsSSOSecurityBuilder;

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Gets the SSO Parameters for OraApps Login
        /// </summary>
        protected override ISSOSecurityBuilder SSOSecurityBuilder
        {
            get { return _oraAppsCredentialsSSOSecurityBuilder; }
        }

        #endregion Protected Methods

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the OraAppsBOEAuthenticationBaseLocalLogonState class.
        /// </summary>
        /// <param name="context">Attached LocalLogon model</param>
        public OraAppsBOEAuthenticationBaseLocalLogonState(LocalLogon context)
            : base(context)
        {
            _oraAppsCredentialsSSOSecurityBuilder = new OraAppsCredentialSSOSecurityBuilder();
        }

        #endregion Constructor
    }

    #endregion OraApps Login

    #region Other Basic Login

    /// <summary>
    /// This class contain basic behavior for other Third party login using basic Authentication for local Logon/Trace.
    /// It always asks for user credentials to connect.
    /// </summary>
    public class OtherBasicAuthenticationLocalLogonState : LocalLogonState
    {
        /// <summary>
        /// Initializes a new instance of the OtherBasicAuthenticationLocalLogonState class
        /// </summary>
        /// <param name="context">Attached LocalLogon model</param>
        public OtherBasicAuthenticationLocalLogonState(LocalLogon context)
            : base(context)
        {
        }

        /// <summary>
        /// This method will indicate that we always need credentials.
        /// </summary>
        /// <returns>RequiresUserCredentialsResult</returns>
        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            return new RequiresUserCredentialsResult(true, false, null);
        }

        /// <summary>
        /// Try to determine if a reconnect or relogon is possible when the connection has failed.
        /// </summary>
        /// <param name="ex">exception</param>
        /// <returns>ConnectionFailedResult</returns>
        public override ConnectionFailedResult ConnectionFailed(Exception ex)
        {
            return new ConnectionFailedResult(true, false);
        }
    }

    #endregion Other Basic Login

    #region PCM Basic Login

    /// <summary>
    /// This class contain basic behavior for PCM using basic Authentication for local Logon/Trace.
    /// It always asks for user credentials to connect.
    /// </summary>
    public class PCMAuthenticationBasicLocalLogonState : OtherBasicAuthenticationLocalLogonState
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PCMAuthenticationBasicLocalLogonState class.
        /// </summary>
        /// <param name="context">Attached Login model</param>
        public PCMAuthenticationBasicLocalLogonState(LocalLogon context)
            : base(context)
        {
        }
        #endregion
    }

    #endregion PCM Basic Login

    #region SSM Basic Login

    /// <summary>
    /// This class contain basic behavior for SSM using basic Authentication.
    /// It always asks for user credentials to connect.
    /// </summary>
    public class SSMAuthenticationBasicLocalLogonState : OtherBasicAuthenticationLocalLogonState
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SSMAuthenticationBasicLocalLogonState class.
        /// </summary>
        /// <param name="context">Attached Login model</param>
        public SSMAuthenticationBasicLocalLogonState(LocalLogon context)
            : base(context)
        {
        }
        #endregion
    }
    #endregion SSM Basic Login

    #region SAP BW Basic Login

    /// <summary>
    /// This class contain basic behavior for SAP BW using basic Authentication for local Logon/Trace mode.
    /// It always asks for user credentials to connect.
    /// </summary>
    public class SAPBWBasicLocalLogonState : OtherBasicAuthenticationLocalLogonState
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SAPBWBasicLocalLogonState class.
        /// </summary>
        /// <param name="context">Attached Login model</param>
        public SAPBWBasicLocalLogonState(LocalLogon context)
            : base(context)
        {
        }
        #endregion Constructor
    }
    #endregion SAP BW Basic Login

    #region SAP Enterprise Basic Login

    /// <summary>
    /// This class contain basic behavior for SAP Enterprise using basic Authentication for local Logon/Trace mode.
    /// If connection information is available from an active BAPI or BPCNW connection, it is used.
    /// Otherwise a SapLogonTicket is requested from the portal and used for connection and logon.
    /// </summary>
    public class SAPEnterpriseBasicLocalLogonState : OtherBasicAuthenticationLocalLogonState
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SAPEnterpriseBasicLocalLogonState class.
        /// </summary>
        /// <param name="context">Attached Login model</param>
        public SAPEnterpriseBasicLocalLogonState(LocalLogon context)
            : base(context)
        {
        }
        #endregion Constructor

        #region State Methods

        /// <summary>
        /// Process credentials before connect. Passed in credentials should not be null.
        /// </summary>
        /// <param name="providedByUser">If credentials provided by user</param>
        /// <param name="credentials">Credentials (input/output)</param>
        public override void ProcessCredentialsBeforeConnect(bool providedByUser, ref Credentials credentials)
        {
            if (credentials == null)
            {
                throw new Exception("Unknown credentials");
            }
            if (string.IsNullOrEmpty(credentials.SAPLogonTicket))
            {
                string user = credentials.GetUserDecrypt();
                string password = credentials.GetPasswordDecrypt();
                string server = CubeInfo.SapPortalString.Url;
                string userNameParameter;
                string passwordParameter;

                if (string.IsNullOrEmpty(server))
                {
                    server = UserPreferenceHelperBase.PortalAdress;
                    userNameParameter = UserPreferenceHelperBase.UserNameParameter;
                    passwordParameter = UserPreferenceHelperBase.PasswordParameter;
                }
                else
                {
                    userNameParameter = CubeInfo.SapPortalString.UserNameParameter;
                    if (string.IsNullOrEmpty(userNameParameter))
                    {
                        userNameParameter = UserPreferenceHelperBase.UserNameParameter;
                        if (string.IsNullOrEmpty(userNameParameter))
                        {
                            userNameParameter = "j_username";
                        }
                    }
                    passwordParameter = CubeInfo.SapPortalString.PasswordParameter;
                    if (string.IsNullOrEmpty(passwordParameter))
                    {
                        passwordParameter = UserPreferenceHelperBase.PasswordParameter;
                        if (string.IsNullOrEmpty(passwordParameter))
                        {
                            passwordParameter = "j_password";
                        }
                    }
                }

                credentials.SAPLogonTicket = GetSAPLogonTicket(user, password, server, userNameParameter, passwordParameter);
            }
            base.ProcessCredentialsBeforeConnect(providedByUser, ref credentials);
        }

        /// <summary>
        /// This method will indicate if we need to ask for credentials.
        /// </summary>
        /// <returns>RequiresUserCredentialsResult</returns>
        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            RequiresUserCredentialsResult result;
            if (GetInfoFromBAPIActiveConnection(out result) || GetInfoFromBPCNWActiveConnection(out result))
            {
                return result;
            }
            return base.RequiresUserCredentials();
        }
        #endregion State Methods
    }
    #endregion  SAP Enterprise Basic Login

    #region Other Windows Login

    /// <summary>
    /// This class contain basic behavior for other Third party login using windows Authentication for local Logon/Trace mode.
    /// It will not write to or read from registry.
    /// It will use the Windows credentials to connect.
    /// This class is not able to relogon and reconnect.
    /// </summary>
    public class OtherWindowsAuthenticationLocalLogonState : LocalLogonState
    {
        /// <summary>
        /// Initializes a new instance of the OtherWindowsAuthenticationLocalLogonState class
        /// </summary>
        /// <param name="context">Attached LocalLogon model</param>
        public OtherWindowsAuthenticationLocalLogonState(LocalLogon context)
            : base(context)
        {
        }

        /// <summary>
        /// This method will indicate that we always don't need credentials.
        /// </summary>
        /// <returns>RequiresUserCredentialsResult</returns>
        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            return new RequiresUserCredentialsResult(false, false, null);
        }

        /// <summary>
        /// Process credentials before connect. Passed in credentials should not be null
        /// </summary>
        /// <param name="providedByUser">If credentials provided by user</param>
        /// <param name="credentials">Credentials (input/output)</param>
        public override void ProcessCredentialsBeforeConnect(bool providedByUser, ref Credentials credentials)
        {
            credentials = new Credentials(String.Empty, String.Empty, String.Empty);
            base.ProcessCredentialsBeforeConnect(providedByUser, ref credentials);
        }

        /// <summary>
        /// Try to determine if a reconnect or relogon is possible when the connection has failed.
        /// </summary>
        /// <param name="ex">exception</param>
        /// <returns>ConnectionFailedResult</returns>
        public override ConnectionFailedResult ConnectionFailed(Exception ex)
        {
            return new ConnectionFailedResult(true, false);
        }
    }

    #endregion  Other Windows Login

    #region PCM Windows Login

    /// <summary>
    /// This class contain basic behavior for PCM using windows Authentication with BPCMS for local Logon/Trace mode.
    /// It will not write to or read from registry.
    /// It will use the Windows credentials to connect.
    /// This class is not able to relogon and reconnect.
    /// </summary>
    public class PCMAuthenticationWindowsLocalLogonState : OtherWindowsAuthenticationLocalLogonState
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PCMAuthenticationWindowsLocalLogonState class.
        /// </summary>
        /// <param name="context">Attached Login model</param>
        public PCMAuthenticationWindowsLocalLogonState(LocalLogon context)
            : base(context)
        {
        }
        #endregion
    }

    #endregion  PCM Windows Login

    #region BPC Windows Login

    /// <summary>
    /// This class contain basic behavior for BPC using windows Authentication for local Logon/Trace mode.
    /// It will not write to or read from registry.
    /// It will use the Windows credentials to connect.
    /// This class is not able to relogon and reconnect.
    /// </summary>
    public class BPCAuthenticationWindowsLocalLogonState : OtherWindowsAuthenticationLocalLogonState
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the BPCAuthenticationWindowsLocalLogonState class.
        /// </summary>
        /// <param name="context">Attached Login model</param>
        public BPCAuthenticationWindowsLocalLogonState(LocalLogon context)
            : base(context)
        {
        }

        #endregion Constructor
    }

    #endregion BPC Windows Login

    #region SSM Windows Login

    /// <summary>
    /// This class contain basic behavior for SSM using windows Authentication for local Logon/Trace mode.
    /// It will not write to or read from registry.
    /// It will use the Windows credentials to connect.
    /// This class is not able to relogon and reconnect.
    /// </summary>
    public class SSMAuthenticationWindowsLocalLogonState : OtherWindowsAuthenticationLocalLogonState
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SSMAuthenticationWindowsLocalLogonState class.
        /// </summary>
        /// <param name="context">Attached Login model</param>
        public SSMAuthenticationWindowsLocalLogonState(LocalLogon context)
            : base(context)
        {
        }
        #endregion
    }
    #endregion  SSM Windows Login

    #region PSE Login

    /// <summary>
    /// This class contains PSE behavior for Local Logon/Trace mode.
    /// </summary>
    public class PSEBOEAuthenticationBaseLocalLogonState : BOEAuthenticationBaseLocalLogonState
    {

        #region Private Fields

        PSECredentialSSOSecurityBuilder _pseCredentialsSSOSecurityBuilder;

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Gets the SSO Parameters for PSE Login
        /// </summary>
        protected override ISSOSecurityBuilder SSOSecurityBuilder
        {
            get { return _pseCredentialsSSOSecurityBuilder; }
        }

        #endregion Protected Methods

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PSEBOEAuthenticationBaseLocalLogonState class
        /// </summary>
        /// <param name="context">Attached LocalLogon model</param>
        public PSEBOEAuthenticationBaseLocalLogonState(LocalLogon context)
            : base(context)
        {
            _pseCredentialsSSOSecurityBuilder = new PSECredentialSSOSecurityBuilder();
        }

        #endregion Constructor
    }

    #endregion PSE Login

    #region SAPR Login

    /// <summary>
    /// This class contains SAPR behavior for Local Logon/Trace mode.
    /// </summary>
    public class SAPRBOEAuthenticationBaseLocalLogonState : BOEAuthenticationBaseLocalLogonState
    {

        #region Private Fields

        SAPRCredentialSSOSecurityBuilder _saprCredentialsSSOSecurityBuilder;

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Gets the SSO Parameters for SAPR Login
        /// </summary>
        protected override ISSOSecurityBuilder SSOSecurityBuilder
        {
            get { return _saprCredentialsSSOSecurityBuilder; }
        }

        #endregion Protected Methods

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SAPRBOEAuthenticationBaseLocalLogonState class
        /// </summary>
        /// <param name="context">Attached LocalLogon model</param>
        public SAPRBOEAuthenticationBaseLocalLogonState(LocalLogon context)
            : base(context)
        {
            _saprCredentialsSSOSecurityBuilder = new SAPRCredentialSSOSecurityBuilder();
        }

        #endregion Constructor
    }

    #endregion SAPR Login

    #region Siebel Login

    /// <summary>
    /// This class contains Siebel behavior for Local Logon/Trace mode.
    /// </summary>
    public class SiebelBOEAuthenticationBaseLocalLogonState : BOEAuthenticationBaseLocalLogonState
    {

        #region Private Fields

        SiebelCredentialSSOSecurityBuilder _siebelCredentialsSSOSecurityBuilder;

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Gets the SSO Parameters for Siebel Login
        /// </summary>
        protected override ISSOSecurityBuilder SSOSecurityBuilder
        {
            get { return _siebelCredentialsSSOSecurityBuilder; }
        }

        #endregion Protected Methods

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SiebelBOEAuthenticationBaseLocalLogonState class
        /// </summary>
        /// <param name="context">Attached LocalLogon model</param>
        public SiebelBOEAuthenticationBaseLocalLogonState(LocalLogon context)
            : base(context)
        {
            _siebelCredentialsSSOSecurityBuilder = new SiebelCredentialSSOSecurityBuilder();
        }

        #endregion Constructor
    }

    #endregion Siebel Login

    #region PsEnterprise Login

    /// <summary>
    /// This class contains PsEnterprise behavior for Local Logon/Trace mode.
    /// </summary>
    public class PsEnterpriseBOEAuthenticationBaseLocalLogonState : BOEAuthenticationBaseLocalLogonState
    {

        #region Private Fields

        PsEnterpriseCredentialSSOSecurityBuilder _psenterpriseCredentialsSSOSecurityBuilder;

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Gets the SSO Parameters for PsEnterprise Login
        /// </summary>
        protected override ISSOSecurityBuilder SSOSecurityBuilder
        {
            get { return _psenterpriseCredentialsSSOSecurityBuilder; }
        }

        #endregion Protected Methods

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PsEnterpriseBOEAuthenticationBaseLocalLogonState class.
        /// </summary>
        /// <param name="context">Attached Login model</param>
        public PsEnterpriseBOEAuthenticationBaseLocalLogonState(LocalLogon context)
            : base(context)
        {
            _psenterpriseCredentialsSSOSecurityBuilder = new PsEnterpriseCredentialSSOSecurityBuilder();
        }

        #endregion Constructor
    }

    #endregion PsEnterprise Login
}
