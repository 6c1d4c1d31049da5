/*
 * Gets an SSO security token from BOE for a local connection, copies its fields onto the
 * Credentials, and keeps the BOE session behind it alive until it is released.
 * ProcessCredentialsBeforeConnect asks the subclass's SSOSecurityBuilder for a token. The static
 * QuerySecurityToken instead picks a builder for a given authentication method through
 * GetSecurityBuilder. Both register the returned Session in the shared
 * BOEData.BoeSessionReferenceForLocalLogon map, keyed by a new background thread that runs
 * ResetBOETimeOut, and removing that thread's entry is what ends its loop. ReleaseBoeSession runs
 * before a new token is stored and on connection failure; it removes the entry and releases the
 * session kept in _boeSerializedSession.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BusinessObjects.DSWS.Session;
using Gartero.InformationDelivery.CustomData;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Common;
using FPMXLClient.Utils;

namespace FPMXLClient
{
    /// <summary>
    /// Subclasses supply only SSOSecurityBuilder. The constructor rejects a provider that lacks the
    /// web-service SSO token capability, so for such a provider no derived state can be built at
    /// all.
    /// </summary>
    public abstract class BOEAuthenticationBaseLocalLogonState : LocalLogonState
    {
        /// <summary>
        /// Serialized BOE session that this instance obtained last. Null or empty means there is
        /// nothing to release; ReleaseBoeSession uses it to find the matching keep-alive entry.
        /// </summary>
        private string _boeSerializedSession;

        /// <summary>
        /// Builder used by ProcessCredentialsBeforeConnect; each concrete subclass returns one that
        /// it creates in its own constructor.
        /// </summary>
        protected abstract ISSOSecurityBuilder SSOSecurityBuilder { get; }

        public BOEAuthenticationBaseLocalLogonState(LocalLogon context) : 
            base(context)
        {
            // Runs after the LocalLogonState constructor has loaded CubeInfo, so the provider name
            // comes from the connection's cube info.
            if (!ProviderSupport.HasCapability(CubeInfo.GetProviderName(), ProviderCapability.AuthWebserviceSSoToken))
            {
                throw new Exception("Provider does not support SSO, cannot use BOE SSO token.");
            }
        }

        /// <summary>
        /// Maps an authentication method to the builder shared by its family, whatever its FC, SSM,
        /// PCM, BPC, SAPBW, LDAP, SW or 75 suffix: every Entreprise value gives an enterprise
        /// builder, every Windows value a Windows builder, and so on. Each call returns a new
        /// builder. Undefined throws UnknownEPMProviderAuthenticationMethodException, and any value
        /// not listed throws ArgumentException naming the value.
        /// </summary>
        public static ISSOSecurityBuilder GetSecurityBuilder(EPMProviderAuthenticationMethod authenticationMethod)
        {
            switch (authenticationMethod)
            {
                case EPMProviderAuthenticationMethod.EntrepriseBOEForFC: return new EnterpriseCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.EntrepriseBOEForFC75: return new EnterpriseCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.EntrepriseBOEForSSM: return new EnterpriseCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.EntrepriseBOEForPCM: return new EnterpriseCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.EntrepriseBOEForBPCMS: return new EnterpriseCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.EntrepriseBOEForBPCNW: return new EnterpriseCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.EntrepriseBOEForSAPBW: return new EnterpriseCredentialsSSOSecurityBuilder();

                case EPMProviderAuthenticationMethod.WindowsBOEForFC: return new WindowsCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.WindowsBOEForSSM: return new WindowsCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.WindowsBOEForPCM: return new WindowsCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.WindowsBOEForBPCMS: return new WindowsCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.WindowsBOEForBPCNW: return new WindowsCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.WindowsBOEForSAPBW: return new WindowsCredentialsSSOSecurityBuilder();

                case EPMProviderAuthenticationMethod.LdapBOEForFC: return new LdapCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.LdapBOEForSSM: return new LdapCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.LdapBOEForPCM: return new LdapCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.LdapBOEForBPCMS: return new LdapCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.LdapBOEForBPCNW: return new LdapCredentialsSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.LdapBOEForSAPBW: return new LdapCredentialsSSOSecurityBuilder();

                case EPMProviderAuthenticationMethod.OraAppsBOEForFC: return new OraAppsCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.OraAppsBOEForLDAPFC: return new OraAppsCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.OraAppsBOEForSWFC: return new OraAppsCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.OraAppsBOEFor75FC: return new OraAppsCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.OraAppsBOEForLDAP75FC: return new OraAppsCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.OraAppsBOEForSW75FC: return new OraAppsCredentialSSOSecurityBuilder();

                case EPMProviderAuthenticationMethod.PSEBOEForFC: return new PSECredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.PSEBOEForLDAPFC: return new PSECredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.PSEBOEForSWFC: return new PSECredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.PSEBOEFor75FC: return new PSECredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.PSEBOEForLDAP75FC: return new PSECredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.PSEBOEForSW75FC: return new PSECredentialSSOSecurityBuilder();

                case EPMProviderAuthenticationMethod.SAPRBOEForFC: return new SAPRCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.SAPRBOEForLDAPFC: return new SAPRCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.SAPRBOEForSWFC: return new SAPRCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.SAPRBOEFor75FC: return new SAPRCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.SAPRBOEForLDAP75FC: return new SAPRCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.SAPRBOEForSW75FC: return new SAPRCredentialSSOSecurityBuilder();

                case EPMProviderAuthenticationMethod.SiebelBOEForFC: return new SiebelCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.SiebelBOEForLDAPFC: return new SiebelCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.SiebelBOEForSWFC: return new SiebelCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.SiebelBOEFor75FC: return new SiebelCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.SiebelBOEForLDAP75FC: return new SiebelCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.SiebelBOEForSW75FC: return new SiebelCredentialSSOSecurityBuilder();

                case EPMProviderAuthenticationMethod.PsEnterpriseBOEForFC: return new PsEnterpriseCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.PsEnterpriseBOEForLDAPFC: return new PsEnterpriseCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.PsEnterpriseBOEForSWFC: return new PsEnterpriseCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.PsEnterpriseBOEFor75FC: return new PsEnterpriseCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.PsEnterpriseBOEForLDAP75FC: return new PsEnterpriseCredentialSSOSecurityBuilder();
                case EPMProviderAuthenticationMethod.PsEnterpriseBOEForSW75FC: return new PsEnterpriseCredentialSSOSecurityBuilder();

                case EPMProviderAuthenticationMethod.Undefined:
                    throw new UnknownEPMProviderAuthenticationMethodException("No authentication method set", null);

                // Reached by the non-BOE values, such as PCMNonBOE, that LocalLogonState.Build
                // accepts but that have no SSO builder.
                default:
                    throw new ArgumentException(string.Format("Unsupported {0}: {1}", "EPMProviderAuthenticationMethod",
                                                              EnumHelper.GetName<EPMProviderAuthenticationMethod>(authenticationMethod)));
            }
        }

        /// <summary>
        /// Static refresh path that needs no logon state instance. It gets a fresh token for the
        /// given credentials, logs out and unregisters the session those credentials held,
        /// registers the new session and rewrites the credential fields. Any failure, including an
        /// unsupported method from GetSecurityBuilder, is logged and not rethrown.
        /// </summary>
        public static void QuerySecurityToken(Credentials credentials, EPMProviderAuthenticationMethod authenticationMethod)
        {
            try
            {
                Tracer.Info(LoggingCategory.Logon, "Getting new SSO token from the BOE.");
                var changePasswordService = new InteractiveBOEChangePasswordService();
                Session session;
                var ssoSecurityProvider = new SSOSecurityTokenProvider(GetSecurityBuilder(authenticationMethod), changePasswordService);
                // The decrypted user and password go to the provider; the out session is the live
                // BOE session that the keep-alive thread will ping.
                var boeSsoToken = ssoSecurityProvider.GenerateSSOSecurityToken(credentials.GetUserDecrypt(), credentials.GetPasswordDecrypt(), out session);
                // Uses the default custom-data format, without the extra true flag that the FC75
                // state passes through BuildCustomData.
                var customData = CustomDataBuilder.GetSecurityTokenStringRepresentation(boeSsoToken);


                // Finds the entry whose session matches the credentials' current BOESession, logs
                // that session out and drops its entry, which ends that entry's ResetBOETimeOut
                // loop the next time it wakes. Remove is done after the loop so the collection is
                // not changed while it is being enumerated. If nothing matches, key stays null and
                // nothing is logged out or removed.
                Thread key = null;
                foreach (var keyValuePair in BOEData.BoeSessionReferenceForLocalLogon)
                {
                    if (credentials.BOESession == keyValuePair.Value.GetSessionInfo().SerializedSession)
                    {
                        keyValuePair.Value.Logout();
                        key = keyValuePair.Key;
                        break;
                    }
                }
                if (key != null)
                {
                    BOEData.BoeSessionReferenceForLocalLogon.Remove(key);
                }


                // The entry must be added before Start, because the thread looks itself up by
                // Thread.CurrentThread and exits at once if its key is missing.
                var keepBOESessionAlive = new Thread(ResetBOETimeOut) { IsBackground = true };
                BOEData.BoeSessionReferenceForLocalLogon.Add(keepBOESessionAlive, session);
                keepBOESessionAlive.Start();

                // Written last, so the credentials receive the new token fields only when every
                // earlier step has succeeded.
                credentials.CustomData = customData;
                credentials.BOESession = boeSsoToken.boesession;
                credentials.UserCUID = boeSsoToken.usercuid;
                credentials.SapPassport = boeSsoToken.sapPassport;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Logon, "Failed to get new security token from BOE with error: {0}", ex);
            }                        
        }

        /// <summary>
        /// First flag true, the rest false and null. The Windows base passes false as the first
        /// flag instead; the with-credentials wrapper returns the same values as this method.
        /// </summary>
        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            return new RequiresUserCredentialsResult(true, false, null);
        }

        /// <summary>
        /// Instance logon path: it gets a token with this state's builder, releases any session
        /// this instance held before, records the new one, starts its keep-alive thread and fills
        /// the credential fields, then lets the base update the connection descriptor. Null
        /// credentials are replaced by an empty Credentials, so from that point the caller's ref
        /// variable is non-null.
        /// </summary>
        public override void ProcessCredentialsBeforeConnect(bool providedByUser, ref Credentials credentials)
        {
            credentials = credentials ?? new Credentials();

            var changePasswordService = new InteractiveBOEChangePasswordService();
            Logger.Info(LoggingCategory.Logon, "Getting SSO token from BOE.");

            Session session;
            var ssoSecurityProvider = new SSOSecurityTokenProvider(SSOSecurityBuilder, changePasswordService);
            var boeSsoToken = ssoSecurityProvider.GenerateSSOSecurityToken(credentials.GetUserDecrypt(), credentials.GetPasswordDecrypt(), out session);

            // A null token throws before any state changes. A non-null one first releases the
            // previous session, because overwriting _boeSerializedSession first would lose the
            // only handle to that session.
            if (boeSsoToken != null)
            {
                ReleaseBoeSession();
                _boeSerializedSession = boeSsoToken.boesession;
            }
            else
            {
                throw new Exception("Failed to get SSO token from BOE.");
            }

            // Added to the map before Start for the same reason as in QuerySecurityToken.
            var keepBOESessionAlive = new Thread(ResetBOETimeOut) { IsBackground = true };
            BOEData.BoeSessionReferenceForLocalLogon.Add(keepBOESessionAlive, session);
            keepBOESessionAlive.Start();

            // Goes through the virtual BuildCustomData so that a subclass such as the FC75 state
            // can change the format.
            var customData = BuildCustomData(boeSsoToken);
            credentials.CustomData = customData;
            credentials.BOESession = boeSsoToken.boesession;
            credentials.UserCUID = boeSsoToken.usercuid;
            credentials.SapPassport = boeSsoToken.sapPassport;

            // The base call comes last, so UpdateBeforeConnect receives credentials that already
            // carry the token fields.
            base.ProcessCredentialsBeforeConnect(providedByUser, ref credentials);
        }

        /// <summary>
        /// Body of each keep-alive thread. On each pass it looks up its own session by the current
        /// thread, calls ResetSessionTimeOut, then sleeps. A failed reset is logged and the loop
        /// goes on; the loop ends only when the entry is gone or an exception escapes outside the
        /// reset, and both exit paths end the thread silently.
        /// </summary>
        private static void ResetBOETimeOut()
        {
            try
            {
                while (true)
                {
                    Session value;
                    if (!BOEData.BoeSessionReferenceForLocalLogon.TryGetValue(Thread.CurrentThread, out value))
                    {
                        // the key does not exist anymore
                        break;
                    }
                    try
                    {
                        value.ResetSessionTimeOut();
                    }
                    catch (Exception ex)
                    {
                        LogTraceHelper.Error(LoggingCategory.Logon, "Failed to reset BOE session timeout with error: {0}", ex);
                    }
                    // 60000 ms is 60 s between pings. For example, an entry removed 10 s into a
                    // sleep is noticed 50 s later, and the thread exits without another reset.
                    Thread.Sleep(60000);
                }
            }
            catch (ThreadAbortException)
            {                
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Removes the first keep-alive entry whose serialized session matches, asks
        /// SSOSecurityTokenProvider to release the session, then clears the field so that a second
        /// call does nothing. Unlike QuerySecurityToken, it does not call Logout on the Session
        /// object.
        /// </summary>
        public void ReleaseBoeSession()
        {
            if (!string.IsNullOrEmpty(_boeSerializedSession))
            {
                Thread key = null;
                foreach (var keyValuePair in BOEData.BoeSessionReferenceForLocalLogon)
                {
                    if (_boeSerializedSession == keyValuePair.Value.GetSessionInfo().SerializedSession)
                    {
                        key = keyValuePair.Key;
                        break;
                    }
                }
                if (key != null)
                {
                    BOEData.BoeSessionReferenceForLocalLogon.Remove(key);
                }
                // The session is released even when no entry matched, for example after
                // QuerySecurityToken has already removed the entry for the same serialized
                // session.
                SSOSecurityTokenProvider.ReleaseBoeSession(_boeSerializedSession);
                _boeSerializedSession = null;
            }
        }

        /// <summary>
        /// Releases the session before reporting failure; the result (true, false) matches what the
        /// with-credentials wrapper returns.
        /// </summary>
        public override ConnectionFailedResult ConnectionFailed(Exception ex)
        {
            ReleaseBoeSession();
            return new ConnectionFailedResult(true, false);
        }

        /// <summary>
        /// Default serialization of the token into CustomData; the FC75 subclass overrides it to
        /// pass an extra true flag.
        /// </summary>
        public virtual string BuildCustomData(securityToken securityToken)
        {
            var customData = CustomDataBuilder.GetSecurityTokenStringRepresentation(securityToken);
            return customData;
        }
    }
}
