// Stand-in for FPMXLClient.Connection.BPC10Connection, part of a library of the product that the repository does not hold.
// This part makes it a connection to the local server (a RESTConnection, as src/ reads it; ConnectionImpl, LocalServer.cs):
// the server asks for a user and a password (SAML for a descriptor that says so; SAML sign-in itself is refused, see
// SamlHelper), its address is the descriptor's server address.
namespace FPMXLClient.Connection
{
    public partial class BPC10Connection : RESTConnection
    {
        public static global::FPMXLClient.Common.Connection.GlobalClientCredentialInformation GetCredentialType(global::FPMXLClient.Common.BPC10ConnectionDescriptor arg0) =>
            new global::FPMXLClient.Common.Connection.GlobalClientCredentialInformation
            {
                HttpCustomClientCredentialType = arg0 != null && arg0.IsSaml()
                    ? global::FPMXLClient.Common.Connection.HttpCustomClientCredentialType.SAML
                    : global::FPMXLClient.Common.Connection.HttpCustomClientCredentialType.UserNameAndPassword
            };

        public dynamic ServerUrl
        {
            get { return _serverUrl ?? _connectionDescriptor?.GetProperty(global::FPMXLClient.Common.ConnectionProperty.ServerUrl); }
            set { _serverUrl = value; }
        }
        private string _serverUrl;

        // The answers of the connection base, typed as src/ reads them from a BPC10Connection.
        public new dynamic GetActiveApplication() => base.GetActiveApplication();
        public new dynamic GetActiveApplicationName() => base.GetActiveApplicationName();
        public new dynamic GetAppSetName() => base.GetAppSetName();
    }
}
