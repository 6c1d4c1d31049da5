using FPMXLClient.BPCProxy.Common.Wcf;
using FPMXLClient.Common;
using FPMXLClient.Common.Connection;
using System;

namespace FPMXLClient
{
    public abstract class BPC10LogonState : LogonState<BPC10Logon>
    {
        /// <summary>
        /// Instantiates this logon state.
        /// </summary>
        /// <param name="context">The context.</param>
        public BPC10LogonState(BPC10Logon context): base(context)
        {

        }

        protected GlobalClientCredentialInformation GetClientCredentialInformation()
        {
            try
            {
                /// Get all comunication parameters from the server.
                return FPMXLClient.Connection.BPC10Connection.GetCredentialType((BPC10ConnectionDescriptor)Context.UserConnection.ConnectionDescriptor);
            }
            catch(Exception)
            {
            }

            /// If we could not read the desired authentication type from the server then 
            /// ask for user name and password.
            return new GlobalClientCredentialInformation
            {
                HttpCustomClientCredentialType = HttpCustomClientCredentialType.UserNameAndPassword
            };
            
        }

    }
}
