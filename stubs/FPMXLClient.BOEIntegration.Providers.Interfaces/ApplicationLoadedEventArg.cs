// Stand-in for FPMXLClient.BOEIntegration.Providers.Interfaces.ApplicationLoadedEventArg, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BOEIntegration.Providers.Interfaces
{
    public partial class ApplicationLoadedEventArg
    {
        public global::FPMXLClient.Connection.IConnection Connection { get; set; }
    }
}
