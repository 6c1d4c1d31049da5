/*
 * Logon states used by FireflyLogon: each one decides whether user credentials must be asked for,
 * can supply credentials itself, and reacts to a failed connection. The base state asks only when
 * no initialized Firefly connection on the same server exists. The Kerberos, certificate and SAP
 * Enterprise states answer an UnauthorizedException by replacing Context.LogonState with the base
 * state. The SSO state instead clears SSOCredentials and reruns InitializeLogonState. In those
 * cases ConnectionFailed returns (false, false); every other exception gives (true, false).
 */
using System;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Persistence;

namespace FPMXLClient
{
    internal class FireflyLogonState : LogonState<FireflyLogon>
    {
        public FireflyLogonState(FireflyLogon logon)
            : base(logon)
        {

        }
        
        public override ConnectionFailedResult ConnectionFailed(Exception ex)
        {
            return new ConnectionFailedResult(true, false);
        }

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            // Any initialized FireflyConnection whose descriptor is on the same server as this
            // user connection means no credentials are requested.
            var connection = ConnectionManager.GetAllInitializedConnections().Values.OfType<FireflyConnection>().FirstOrDefault(conn => ConnectionDescriptor.AreOnSameServer((((ConnectionImpl)conn).GetConnectionDescriptor()), Context.UserConnection.ConnectionDescriptor));

            if (connection != null)
            {
                return new RequiresUserCredentialsResult(false, false, null);
            }
            else
            {
                return new RequiresUserCredentialsResult(true, false, null);
            }
         }
         
    }

    internal class FireflyInitialKerberosLogonState : FireflyLogonState
    {
        public FireflyInitialKerberosLogonState(FireflyLogon context)
            : base(context)
        {
            
        }

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            // Kerberos starts with Windows credentials for the current identity, so the user is
            // not asked.
            Credentials cred = BPCCredentials.CreateWithWindowsAndCurrentIdentity();

            return new RequiresUserCredentialsResult(false, false, cred);
        }

        public override ConnectionFailedResult ConnectionFailed(Exception ex)
        {
            if (ex is UnauthorizedException)
            {
                // Switching to the base state means the next attempt follows its rule: ask for
                // credentials unless a same-server connection exists.
                Context.LogonState = new FireflyLogonState(Context);
                return new ConnectionFailedResult(false, false);
            }
            else
            {
                return new ConnectionFailedResult(true, false);
            }
        }
    }

    internal class FireflyInitialSSOLogonState : FireflyLogonState
    {
        public FireflyInitialSSOLogonState(FireflyLogon context)
            : base(context)
        {

        }

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {

            // SSO credentials are passed through as they are, without asking the user.
            return new RequiresUserCredentialsResult(false, false, Context.SSOCredentials);
        }

        public override ConnectionFailedResult ConnectionFailed(Exception ex)
        {
            if (ex is UnauthorizedException)
            {
                // SSOCredentials must be cleared before InitializeLogonState runs; otherwise it
                // would pick the SSO state again.
                Context.SSOCredentials = null;
                Context.InitializeLogonState();
                return new ConnectionFailedResult(false, false);
            }
            else
            {
                return new ConnectionFailedResult(true, false);
            }
        }
    }

    internal class FireflyInitialX509LogonState : FireflyLogonState
    {
        public FireflyInitialX509LogonState(FireflyLogon context)
            : base(context)
        {
            
        }

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            // Only the certificate name is carried; the other constructor arguments are null.
            Credentials cred = new BPCCredentials(Common.Connection.HttpCustomClientCredentialType.ClientCertificate, null, null, null);
            cred.X509Certificate = Context.UserConnection.X509CertificateFullName;
            return new RequiresUserCredentialsResult(false, false, cred);
        }

        public override ConnectionFailedResult ConnectionFailed(Exception ex)
        {
            if (ex is UnauthorizedException)
            {
                Context.LogonState = new FireflyLogonState(Context);
                return new ConnectionFailedResult(false, false);
            }
            else
            {
                return new ConnectionFailedResult(true, false);
            }
        }
    }

    internal class FireflyInitialSapEnterpriseLogonState : FireflyLogonState
    {
        public FireflyInitialSapEnterpriseLogonState(FireflyLogon context)
            : base(context)
        {
        }

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            // SAP Enterprise always asks the user; the credentials entered are turned into a logon
            // ticket in ProcessCredentialsBeforeConnect.
            return new RequiresUserCredentialsResult(true, false, null);
        }


        public override void ProcessCredentialsBeforeConnect(bool providedByUser, ref Credentials credentials)
        {
            // A ticket is fetched only when none is present, using the decrypted user and password
            // and the portal address and parameter names from user preferences.
            if ((credentials != null) && (String.IsNullOrEmpty(credentials.SAPLogonTicket)))
            {
                //SAPLogOn 
                string user = credentials.GetUserDecrypt();
                string password = credentials.GetPasswordDecrypt();
                credentials.SAPLogonTicket = GetSAPLogonTicket(user, password, UserPreferenceHelperBase.PortalAdress, UserPreferenceHelperBase.UserNameParameter, UserPreferenceHelperBase.PasswordParameter);
            }

            // Non-null credentials are then wrapped as SapEnterprise credentials; null passes
            // through unchanged.
            if (credentials != null)
            {
                credentials = new BPCCredentials(Common.Connection.HttpCustomClientCredentialType.SapEnterprise, credentials);
            }
        }

        public override ConnectionFailedResult ConnectionFailed(Exception ex)
        {
            if (ex is UnauthorizedException)
            {
                Context.LogonState = new FireflyLogonState(Context);
                return new ConnectionFailedResult(false, false);
            }
            else
            {
                return new ConnectionFailedResult(true, false);
            }
        }
    }

}
