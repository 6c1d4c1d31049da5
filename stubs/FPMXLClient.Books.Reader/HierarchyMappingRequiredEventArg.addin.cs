// Stand-in for FPMXLClient.Books.Reader.HierarchyMappingRequiredEventArg, part of a library of the product that the repository does not hold:
// the arguments of an event; src/ casts the EventArgs its handler receives to this type.
using System;

namespace FPMXLClient.Books.Reader
{
    public partial class HierarchyMappingRequiredEventArg : EventArgs
    {
    }
}
