/*
 * Defines numeric codes for enterprise authentication types and an interface that builds a
 * Credential from a user name and password.
 */
using System.Windows.Forms;
using BusinessObjects.DSWS.Session;
using log4net;
using FPMXLClient.Connection;

namespace FPMXLClient.Utils {
    /// <summary>
    /// Values are explicit ints from 0 to 7, so they can be stored or exchanged as numbers and must
    /// keep these values.
    /// </summary>
    public enum BoeEnterPriseCredentialAuthType:int
    {
        secEnterprise = 0,
        secWinAD = 1,
        secLDAP = 2,
        secOraApps = 3,
        secpsenterprise = 4,
        secPSE1 = 5,
        secSAPR3 = 6,
        secSiebel7 = 7
    }

    public interface ISSOSecurityBuilder
    {
        Credential GetCredentials(string user, string pwd);
    }
}
