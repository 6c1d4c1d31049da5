// Stand-in for FPMXLClient.BOEIntegration.Providers.Interfaces.ApplicationLoadedEventArg, part of a library of the product that the repository does not hold:
// the arguments of an event; src/ casts the EventArgs its handler receives to this type.
using System;

namespace FPMXLClient.BOEIntegration.Providers.Interfaces
{
    public partial class ApplicationLoadedEventArg : EventArgs
    {
    }
}
