// Stand-in for FPMXLClient.BPCProxy.Common.Wcf.ExceptionHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BPCProxy.Common.Wcf
{
    public partial class ExceptionHelper
    {
        public static dynamic GetCredentialInformationFromUnauthorizedException(global::FPMXLClient.Common.UnauthorizedException uae) => default;
    }
}
