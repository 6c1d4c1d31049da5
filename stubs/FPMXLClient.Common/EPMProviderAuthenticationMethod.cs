// Stand-in for FPMXLClient.Common.EPMProviderAuthenticationMethod, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMProviderAuthenticationMethod
    {
        public static dynamic __BPCNW_10__ { get; set; }
        public static dynamic BPCNonBOEW { get; set; }
        public static dynamic EntrepriseBOEForBPCMS { get; set; }
        public static dynamic EntrepriseBOEForBPCNW { get; set; }
        public static dynamic EntrepriseBOEForFC { get; set; }
        public static dynamic EntrepriseBOEForFC75 { get; set; }
        public static dynamic EntrepriseBOEForPCM { get; set; }
        public static dynamic EntrepriseBOEForSAPBW { get; set; }
        public static dynamic EntrepriseBOEForSSM { get; set; }
        public static dynamic LdapBOEForBPCMS { get; set; }
        public static dynamic LdapBOEForBPCNW { get; set; }
        public static dynamic LdapBOEForFC { get; set; }
        public static dynamic LdapBOEForPCM { get; set; }
        public static dynamic LdapBOEForSAPBW { get; set; }
        public static dynamic LdapBOEForSSM { get; set; }
        public static EPMProviderAuthenticationMethod NONE { get; set; }
        public static dynamic OraAppsBOEFor75FC { get; set; }
        public static dynamic OraAppsBOEForFC { get; set; }
        public static dynamic OraAppsBOEForLDAP75FC { get; set; }
        public static dynamic OraAppsBOEForLDAPFC { get; set; }
        public static dynamic OraAppsBOEForSW75FC { get; set; }
        public static dynamic OraAppsBOEForSWFC { get; set; }
        public static dynamic OtherBasicAuthentication { get; set; }
        public static dynamic OtherWindowsAuthentication { get; set; }
        public static dynamic PCMNonBOE { get; set; }
        public static dynamic PCMNonBOEW { get; set; }
        public static dynamic PSEBOEFor75FC { get; set; }
        public static dynamic PSEBOEForFC { get; set; }
        public static dynamic PSEBOEForLDAP75FC { get; set; }
        public static dynamic PSEBOEForLDAPFC { get; set; }
        public static dynamic PSEBOEForSW75FC { get; set; }
        public static dynamic PSEBOEForSWFC { get; set; }
        public static dynamic PsEnterpriseBOEFor75FC { get; set; }
        public static dynamic PsEnterpriseBOEForFC { get; set; }
        public static dynamic PsEnterpriseBOEForLDAP75FC { get; set; }
        public static dynamic PsEnterpriseBOEForLDAPFC { get; set; }
        public static dynamic PsEnterpriseBOEForSW75FC { get; set; }
        public static dynamic PsEnterpriseBOEForSWFC { get; set; }
        public static dynamic SAPBWNonBOE { get; set; }
        public static dynamic SAPEnterpriseNonBOEW { get; set; }
        public static dynamic SAPRBOEFor75FC { get; set; }
        public static dynamic SAPRBOEForFC { get; set; }
        public static dynamic SAPRBOEForLDAP75FC { get; set; }
        public static dynamic SAPRBOEForLDAPFC { get; set; }
        public static dynamic SAPRBOEForSW75FC { get; set; }
        public static dynamic SAPRBOEForSWFC { get; set; }
        public static dynamic SiebelBOEFor75FC { get; set; }
        public static dynamic SiebelBOEForFC { get; set; }
        public static dynamic SiebelBOEForLDAP75FC { get; set; }
        public static dynamic SiebelBOEForLDAPFC { get; set; }
        public static dynamic SiebelBOEForSW75FC { get; set; }
        public static dynamic SiebelBOEForSWFC { get; set; }
        public static EPMProviderAuthenticationMethod SPNEGO { get; set; }
        public static dynamic SSMNonBOE { get; set; }
        public static dynamic SSMNonBOEW { get; set; }
        public string ToString() => default;
        public static dynamic Undefined { get; set; }
        public static dynamic WindowsBOEForBPCMS { get; set; }
        public static dynamic WindowsBOEForBPCNW { get; set; }
        public static dynamic WindowsBOEForFC { get; set; }
        public static dynamic WindowsBOEForPCM { get; set; }
        public static dynamic WindowsBOEForSAPBW { get; set; }
        public static dynamic WindowsBOEForSSM { get; set; }
    }
}
