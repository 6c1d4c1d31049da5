using System;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Persistence;

namespace FPMXLClient
{
    public class BOELogonState : LogonState<BOELogon>
    {
        private bool _shouldUpdateLanguage;
        Credentials _userCredentials;

        public BOELogonState(BOELogon context)
            : base(context)
        {
        }

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            string connectionName = Context.UserConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.ConnectionName);
            string connectionstring = ConnectionManager.GetBOEConnectionString(connectionName);
            Context.UserConnection.ConnectionDescriptor.SetProperty(ConnectionProperty.ConnectionString, connectionstring);
            ConnectionString connString = new ConnectionString(connectionstring);

            if (connString.IsEmpty())
            {
                throw new Exception(ResourceManagerHelpers.Message_ConnectionStringisEmpty);
            }

            // Check to see if the connection string has it's authentication handled outside of the connection
            Credentials tempUserCredentials = new Credentials(connString.GetUserId(), connString.GetPassword(), null);

            // Clear the LANGUAGE - this is stored in the connection string
            tempUserCredentials.Language = String.Empty;

            // Check to see if we have provider credentials in the connection string, so we don't prompt the user for it
            if (ProviderSupport.HasCapability(connString.GetProvider(), ProviderCapability.REUSE_CREDENTIALS_FROM_CONNECTION_STRING) || (!string.IsNullOrEmpty(tempUserCredentials.UserLogin) && !string.IsNullOrEmpty(tempUserCredentials.UserPassword)))
            {
                return new RequiresUserCredentialsResult(false, false, tempUserCredentials);
            }

            // This flag determines if we use the connection string's credentials to set the language of the connection's password prompt dialog
            _shouldUpdateLanguage = true;

            // Check for cached credentials, which override the connection string's credentials
            Credentials credentials = null;
            if (ConnectionManager.TryGetUserConnectionDesc(connectionName, ref credentials))
            {
                tempUserCredentials = credentials;
                return new RequiresUserCredentialsResult(false, false, tempUserCredentials);
            }

            if (ProviderSupport.UseExtendedPtiesForConnection(connString.GetProvider()))
            {
                connString.GetExtendedProperties();
            }
            else
            {
                connString.GetServerName();
            }

            bool isExtendedProperties = ProviderSupport.UseExtendedPtiesForConnection(connString.GetProvider());
            return new RequiresUserCredentialsResult(true, isExtendedProperties, tempUserCredentials);
        }

        public override void ProcessCredentialsBeforeConnect(bool providedByUser, ref Credentials credentials)
        {
            if (!_shouldUpdateLanguage)
            {
                return;
            }

            // Set the language into the connection string
            ConnectionString connectionString = new ConnectionString(Context.UserConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.ConnectionString));
            if (ProviderSupport.UseExtendedPtiesForConnection(connectionString.GetProvider()))
            {
                connectionString.SetBWLanguage(credentials.Language);
                Context.UserConnection.ConnectionDescriptor.SetProperty(ConnectionProperty.ConnectionString, connectionString.GetConnectionString());
            }

            // We clear the language here, so that the Crystal Reports runtime setting of the BOE system language does not happen.
            credentials.Language = null;
            _userCredentials = credentials;
        }

        public override ConnectionFailedResult ConnectionFailed(Exception ex)
        {
            // Clear user password and re-prompt user
            return new ConnectionFailedResult(true, false);
        }

        public override void ConnectionSucess()
        {
            base.ConnectionSucess();

            if (_userCredentials != null)
            {
                string connectionName = Context.UserConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.ConnectionName);
                ConnectionManager.AddUserConnectionDesc(connectionName, _userCredentials);
            }
        }
    }
}
