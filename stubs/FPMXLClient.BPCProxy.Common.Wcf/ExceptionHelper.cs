// Stand-in for FPMXLClient.BPCProxy.Common.Wcf.ExceptionHelper, part of a library of the product that the repository does not hold.
// The credential kind a server asks for when it refuses a logon: the local server (FPMXLClient.Connection.LocalServer)
// only knows users with a password.
using System;

namespace FPMXLClient.BPCProxy.Common.Wcf
{
    public partial class ExceptionHelper
    {
        public static dynamic GetCredentialInformationFromUnauthorizedException(global::FPMXLClient.Common.UnauthorizedException uae) =>
            new global::FPMXLClient.Common.Connection.GlobalClientCredentialInformation { HttpCustomClientCredentialType = global::FPMXLClient.Common.Connection.HttpCustomClientCredentialType.UserNameAndPassword };
    }
}
