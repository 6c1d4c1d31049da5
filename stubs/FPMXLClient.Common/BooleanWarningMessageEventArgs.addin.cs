// Stand-in for FPMXLClient.Common.BooleanWarningMessageEventArgs, part of a library of the product that the repository does not hold:
// the arguments of an event; src/ casts the EventArgs its handler receives to this type.
using System;

namespace FPMXLClient.Common
{
    public partial class BooleanWarningMessageEventArgs : EventArgs
    {
    }
}
