/*
 * Base for the logon states of local connections, plus the factory that picks one from the
 * connection's authentication method. Every state reads CubeInfo from the context's
 * LocalConnectionDescriptor once, at construction, and rejects a missing one.
 * ProcessCredentialsBeforeConnect passes that CubeInfo and the credentials to the descriptor's
 * UpdateBeforeConnect; derived states call it after filling in their own credential fields. Build
 * maps each EPMProviderAuthenticationMethod value to a concrete state class, and it throws for
 * Undefined and for any value it does not list.
 */
using System;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Common;

namespace FPMXLClient
{
    public abstract class LocalLogonState : LogonState<LocalLogon>
    {
        /// <summary>
        /// Set once in the constructor and read by derived states; for example, the BOE base reads
        /// its provider name for a capability check. The private setter keeps it fixed afterwards.
        /// </summary>
        protected CubeInfo CubeInfo { get; private set; }

        public LocalLogonState(LocalLogon context)
            : base(context)
        {
            // The cast requires a local connection; any other descriptor type makes it throw
            // InvalidCastException before CubeInfo is set.
            var connectionDescriptor = (LocalConnectionDescriptor)Context.UserConnection.ConnectionDescriptor;
            CubeInfo = connectionDescriptor.GetCubeInfo();
            // A null cube info fails construction with the parameter name cubeInfo, so code in any
            // state can use CubeInfo without its own null check.
            if (CubeInfo == null) { throw new ArgumentNullException("cubeInfo"); }
        }

        /// <summary>
        /// The descriptor is read again from Context rather than kept in a field. The credentials
        /// may already carry token fields that a subclass set before calling this method.
        /// </summary>
        public override void ProcessCredentialsBeforeConnect(bool providedByUser, ref Credentials credentials)
        {
            var connectionDescriptor = (LocalConnectionDescriptor)Context.UserConnection.ConnectionDescriptor;
            connectionDescriptor.UpdateBeforeConnect(CubeInfo, credentials);
        }

        /// <summary>
        /// Reads the cube info on its own, logs the method name and constructs the matching state.
        /// Building the state can also throw, for instance a BOE state when the provider lacks SSO
        /// token support.
        /// </summary>
        public static LogonState<LocalLogon> Build(LocalLogon context)
        {
            var connectionDescriptor = (LocalConnectionDescriptor)context.UserConnection.ConnectionDescriptor;
            var cubeInfo = connectionDescriptor.GetCubeInfo();
            // Checked here as well so that the log line and the switch never dereference null; the
            // chosen state's constructor then reads the cube info again.
            if (cubeInfo == null) { throw new ArgumentNullException("cubeInfo"); }

            // Logged before the switch, so the method name is recorded even when it is Undefined
            // or unsupported.
            Logger.Info(LoggingCategory.Logon, string.Format("EPMProviderAuthenticationMethod : {0}", EnumHelper.GetName<EPMProviderAuthenticationMethod>(cubeInfo.EPMProviderAuthenticationMethod)));

            // The Entreprise, Windows and Ldap values each map to their own class per product
            // suffix, and the non-BOE values map to basic or Windows states. The OraApps, PSE,
            // SAPR, Siebel and PsEnterprise values map to one shared class per family; for
            // example, both OraAppsBOEForFC and OraAppsBOEForSW75FC produce an
            // OraAppsBOEAuthenticationBaseLocalLogonState.
            switch (cubeInfo.EPMProviderAuthenticationMethod)
            {
                // Throws the same dedicated exception that GetSecurityBuilder throws for
                // Undefined.
                case EPMProviderAuthenticationMethod.Undefined:
                    throw new UnknownEPMProviderAuthenticationMethodException("No authentication method set", null);
                case EPMProviderAuthenticationMethod.EntrepriseBOEForFC:
                    return new EntrepriseBOEAuthenticationForFCLocalLogonState(context);
                // FC75 gets its own class, the Entreprise state that overrides BuildCustomData.
                case EPMProviderAuthenticationMethod.EntrepriseBOEForFC75:
                    return new EntrepriseBOEAuthenticationForFC75LocalLogonState(context);
                case EPMProviderAuthenticationMethod.EntrepriseBOEForSSM:
                    return new EntrepriseBOEAuthenticationForSSMLocalLogonState(context);
                case EPMProviderAuthenticationMethod.EntrepriseBOEForPCM:
                    return new EntrepriseBOEAuthenticationForPCMLocalLogonState(context);
                case EPMProviderAuthenticationMethod.EntrepriseBOEForBPCMS:
                    return new EntrepriseBOEAuthenticationForBPCMSLocalLogonState(context);
                case EPMProviderAuthenticationMethod.EntrepriseBOEForBPCNW:
                    return new EntrepriseBOEAuthenticationForBPCNWLocalLogonState(context);
                case EPMProviderAuthenticationMethod.EntrepriseBOEForSAPBW:
                    return new EntrepriseBOEAuthenticationForSAPBWLocalLogonState(context);
                // The Windows states report that no user credentials are needed and, on connection
                // failure, may switch to a credentials-prompting wrapper.
                case EPMProviderAuthenticationMethod.WindowsBOEForFC:
                    return new WindowsBOEAuthenticationForFCLocalLogonState(context);
                case EPMProviderAuthenticationMethod.WindowsBOEForSSM:
                    return new WindowsBOEAuthenticationForSSMLocalLogonState(context);
                case EPMProviderAuthenticationMethod.WindowsBOEForPCM:
                    return new WindowsBOEAuthenticationForPCMLocalLogonState(context);
                case EPMProviderAuthenticationMethod.WindowsBOEForBPCMS:
                    return new WindowsBOEAuthenticationForBPCMSLocalLogonState(context);
                case EPMProviderAuthenticationMethod.WindowsBOEForBPCNW:
                    return new WindowsBOEAuthenticationForBPCNWLocalLogonState(context);
                case EPMProviderAuthenticationMethod.WindowsBOEForSAPBW:
                    return new WindowsBOEAuthenticationForSAPBWLocalLogonState(context);
                case EPMProviderAuthenticationMethod.LdapBOEForFC:
                    return new LdapBOEAuthenticationForFCLocalLogonState(context);
                case EPMProviderAuthenticationMethod.LdapBOEForSSM:
                    return new LdapBOEAuthenticationForSSMLocalLogonState(context);
                case EPMProviderAuthenticationMethod.LdapBOEForPCM:
                    return new LdapBOEAuthenticationForPCMLocalLogonState(context);
                case EPMProviderAuthenticationMethod.LdapBOEForBPCMS:
                    return new LdapBOEAuthenticationForBPCMSLocalLogonState(context);
                case EPMProviderAuthenticationMethod.LdapBOEForBPCNW:
                    return new LdapBOEAuthenticationForBPCNWLocalLogonState(context);
                case EPMProviderAuthenticationMethod.LdapBOEForSAPBW:
                    return new LdapBOEAuthenticationForSAPBWLocalLogonState(context);
                // From here through OtherWindowsAuthentication the values are non-BOE, so
                // GetSecurityBuilder has no case for any of them.
                case EPMProviderAuthenticationMethod.PCMNonBOE:
                    return new PCMAuthenticationBasicLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PCMNonBOEW:
                    return new PCMAuthenticationWindowsLocalLogonState(context);
                case EPMProviderAuthenticationMethod.BPCNonBOEW:
                    return new BPCAuthenticationWindowsLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SSMNonBOE:
                    return new SSMAuthenticationBasicLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SSMNonBOEW:
                    return new SSMAuthenticationWindowsLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SAPBWNonBOE:
                    return new SAPBWBasicLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SAPEnterpriseNonBOEW:
                    return new SAPEnterpriseBasicLocalLogonState(context);
                case EPMProviderAuthenticationMethod.OtherBasicAuthentication:
                    return new OtherBasicAuthenticationLocalLogonState(context);
                case EPMProviderAuthenticationMethod.OtherWindowsAuthentication:
                    return new OtherWindowsAuthenticationLocalLogonState(context);
                // From here on, every suffixed value of a family constructs that family's single
                // class.
                case EPMProviderAuthenticationMethod.OraAppsBOEForFC:
                    return new OraAppsBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PSEBOEForFC:
                    return new PSEBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SAPRBOEForFC:
                    return new SAPRBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SiebelBOEForFC:
                    return new SiebelBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PsEnterpriseBOEForFC:
                    return new PsEnterpriseBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.OraAppsBOEForLDAPFC:
                    return new OraAppsBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PSEBOEForLDAPFC:
                    return new PSEBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SAPRBOEForLDAPFC:
                    return new SAPRBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SiebelBOEForLDAPFC:
                    return new SiebelBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PsEnterpriseBOEForLDAPFC:
                    return new PsEnterpriseBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.OraAppsBOEForSWFC:
                    return new OraAppsBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PSEBOEForSWFC:
                    return new PSEBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SAPRBOEForSWFC:
                    return new SAPRBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SiebelBOEForSWFC:
                    return new SiebelBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PsEnterpriseBOEForSWFC:
                    return new PsEnterpriseBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.OraAppsBOEFor75FC:
                    return new OraAppsBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PSEBOEFor75FC:
                    return new PSEBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SAPRBOEFor75FC:
                    return new SAPRBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SiebelBOEFor75FC:
                    return new SiebelBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PsEnterpriseBOEFor75FC:
                    return new PsEnterpriseBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.OraAppsBOEForLDAP75FC:
                    return new OraAppsBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PSEBOEForLDAP75FC:
                    return new PSEBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SAPRBOEForLDAP75FC:
                    return new SAPRBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SiebelBOEForLDAP75FC:
                    return new SiebelBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PsEnterpriseBOEForLDAP75FC:
                    return new PsEnterpriseBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.OraAppsBOEForSW75FC:
                    return new OraAppsBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PSEBOEForSW75FC:
                    return new PSEBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SAPRBOEForSW75FC:
                    return new SAPRBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.SiebelBOEForSW75FC:
                    return new SiebelBOEAuthenticationBaseLocalLogonState(context);
                case EPMProviderAuthenticationMethod.PsEnterpriseBOEForSW75FC:
                    return new PsEnterpriseBOEAuthenticationBaseLocalLogonState(context);
                // Any value not listed throws ArgumentException carrying the value's name.
                default:
                    throw new ArgumentException(string.Format("Unsupported {0}: {1}", "EPMProviderAuthenticationMethod",
                        EnumHelper.GetName<EPMProviderAuthenticationMethod>(cubeInfo.EPMProviderAuthenticationMethod)));
            }
        }
    }
}
