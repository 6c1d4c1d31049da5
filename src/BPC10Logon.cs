using System.Windows;
using System.Windows.Controls;

using FPMXLClient.Connection;
using FPMXLClient.Common;
using FPMXLClient.DataManager.UI.Forms;
using FPMXLClient.OlapUtilities;
using BusinessObjects.DSWS.Voyager;


namespace FPMXLClient
{
    /// <summary>
    /// Logon to the OLAP system. It is the entry point of the application.
    /// Implements <see cref="FPMXLClient.Logon{T}"/>
    /// </summary>
    public class BPC10Logon : Logon<BPC10UserConnection>, ISSOLogon
    {
        /// <summary>
        /// Gets or sets the SSO credentials.
        /// </summary>
        /// <value>
        /// The SSO credentials.
        /// </value>
        public BPCCredentials SSOCredentials { get; set; }

        #region Constructors
        /// <summary>
        /// Constructor.
        /// Role is initialized to Production
        /// </summary>
        /// <param name="userConnection">The user connection.</param>
        /// <param name="credentialsService">The credentials service.</param>
        public BPC10Logon(BPC10UserConnection userConnection, ICredentialsService credentialsService)
            : this(userConnection, credentialsService, true)
        {
        }

        /// <summary>
        /// Constructor.
        /// Role is initialized to Production
        /// </summary>
        /// <param name="userConnection">The user connection.</param>
        /// <param name="credentialsService">The credentials service.</param>
        /// <param name="checkForUpdate">if set to <c>true</c> [check for update].</param>
        public BPC10Logon(BPC10UserConnection userConnection, ICredentialsService credentialsService, bool checkForUpdate)
            : base(userConnection, credentialsService, checkForUpdate)
        {
        }
        #endregion


        /// <summary>
        /// Initializes the logon state.
        /// </summary>
        internal override void InitializeLogonState()
        {
            if (SSOCredentials != null && SSOCredentials.SSOInformation!=null)
            {
                LogonState = new BPC10InitialSSOLogonState(this);
            }
            else if (FPMXlGlobals.ActivateWebConnection && UserConnection != null  && UserConnection.ConnectionDescriptor!=null && UserConnection.ConnectionDescriptor.IsSaml())
            {
                LogonState = new BPC10WebLogonState(this);
            }
            else if (!string.IsNullOrEmpty(UserConnection.X509CertificateFullName))
            {
                LogonState = new BPC10InitialX509LogonState(this);
            }
            else if (!string.IsNullOrEmpty(Persistence.UserPreferenceHelperBase.PortalAdress))
            {
                LogonState = new BPC10InitialEnterpriseLogonState(this);
            }
            else
                LogonState = new BPC10InitialLogonState(this);

        }  
    }
}
