// Stand-in for FPMXLClient.Connection.FireflyConnectionDescriptor, part of a library of the product that the repository
// does not hold. This part gives the type the base that src/ converts it from (IOfficeApplication's ConnectionDescriptor).
using System;

namespace FPMXLClient.Connection
{
    public partial class FireflyConnectionDescriptor : global::FPMXLClient.Common.ConnectionDescriptor
    {
    }
}
