/*
 * Builds login credentials for a chosen authentication scheme, with one small builder class per
 * scheme, each implementing ISSOSecurityBuilder. Every builder returns an EnterpriseCredential
 * that carries the given login and password unchanged. The builders differ only in AuthType, which
 * is the name of a BoeEnterPriseCredentialAuthType member produced by ToString(). A caller selects
 * the scheme by choosing the builder, then calls GetCredentials.
 */
using BusinessObjects.DSWS.Session;
using FPMXLClient.Utils;

namespace FPMXLClient.Utils
{
    public class EnterpriseCredentialsSSOSecurityBuilder : ISSOSecurityBuilder
    {
        public Credential GetCredentials(string user, string pwd)
        {
            // AuthType is the enum member's name as text, so secEnterprise becomes the string
            // "secEnterprise".
            return new EnterpriseCredential() { AuthType = BoeEnterPriseCredentialAuthType.secEnterprise.ToString(), Login = user, Password = pwd };
        }
    }

    public class WindowsCredentialsSSOSecurityBuilder : ISSOSecurityBuilder
    {
        public Credential GetCredentials(string user, string pwd)
        {
            // The credential type stays EnterpriseCredential here too, and only the AuthType name,
            // secWinAD, marks it as a Windows AD login.
            return new EnterpriseCredential() { AuthType = BoeEnterPriseCredentialAuthType.secWinAD.ToString(), Login = user, Password = pwd };
        }
    }

    public class LdapCredentialsSSOSecurityBuilder : ISSOSecurityBuilder
    {
        public Credential GetCredentials(string user, string pwd)
        {
            return new EnterpriseCredential() { AuthType = BoeEnterPriseCredentialAuthType.secLDAP.ToString(), Login = user, Password = pwd };
        }
    }

    public class OraAppsCredentialSSOSecurityBuilder : ISSOSecurityBuilder
    {
        public Credential GetCredentials(string user, string pwd)
        {
            return new EnterpriseCredential() { AuthType = BoeEnterPriseCredentialAuthType.secOraApps.ToString(), Login = user, Password = pwd };
        }
    }

    public class PsEnterpriseCredentialSSOSecurityBuilder : ISSOSecurityBuilder
    {
        public Credential GetCredentials(string user, string pwd)
        {
            // ToString keeps the member's exact spelling, so this sends the lower-case
            // "secpsenterprise", which is a different member from secPSE1 below.
            return new EnterpriseCredential() { AuthType = BoeEnterPriseCredentialAuthType.secpsenterprise.ToString(), Login = user, Password = pwd };
        }
    }

    public class PSECredentialSSOSecurityBuilder : ISSOSecurityBuilder
    {
        public Credential GetCredentials(string user, string pwd)
        {
            return new EnterpriseCredential() { AuthType = BoeEnterPriseCredentialAuthType.secPSE1.ToString(), Login = user, Password = pwd };
        }
    }

    public class SAPRCredentialSSOSecurityBuilder : ISSOSecurityBuilder
    {
        public Credential GetCredentials(string user, string pwd)
        {
            return new EnterpriseCredential() { AuthType = BoeEnterPriseCredentialAuthType.secSAPR3.ToString(), Login = user, Password = pwd };
        }
    }

    public class SiebelCredentialSSOSecurityBuilder : ISSOSecurityBuilder
    {
        public Credential GetCredentials(string user, string pwd)
        {
            return new EnterpriseCredential() { AuthType = BoeEnterPriseCredentialAuthType.secSiebel7.ToString(), Login = user, Password = pwd };
        }
    }
}
