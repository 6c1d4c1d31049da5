// Stand-in for FPMXLClient.OlapUtilities.OlapApplication, part of a library of the product that the repository does not hold.
// This part gives the application types that derive from it (FireflyOlapApplication) a constructor to call.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class OlapApplication
    {
        protected OlapApplication() { }
    }
}
