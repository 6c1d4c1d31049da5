// Stand-in for FPMXLClient.Migration.Interfaces.WarningMessageEventArgs, part of a library of the product that the repository does not hold:
// the arguments of an event; src/ casts the EventArgs its handler receives to this type.
using System;

namespace FPMXLClient.Migration.Interfaces
{
    public partial class WarningMessageEventArgs : EventArgs
    {
    }
}
