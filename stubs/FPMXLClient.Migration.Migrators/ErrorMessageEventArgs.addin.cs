// Stand-in for FPMXLClient.Migration.Migrators.ErrorMessageEventArgs, part of a library of the product that the repository does not hold:
// the arguments of an event; src/ casts the EventArgs its handler receives to this type.
using System;

namespace FPMXLClient.Migration.Migrators
{
    public partial class ErrorMessageEventArgs : EventArgs
    {
    }
}
