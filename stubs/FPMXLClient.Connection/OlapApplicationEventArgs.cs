// Stand-in for FPMXLClient.Connection.OlapApplicationEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class OlapApplicationEventArgs
    {
        public OlapApplicationEventArgs(global::FPMXLClient.OlapUtilities.OlapApplication app) { Application = app; }
        public object Application { get; set; }
    }
}
