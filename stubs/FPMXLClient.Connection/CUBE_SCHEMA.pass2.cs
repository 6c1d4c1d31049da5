// Stand-in for FPMXLClient.Connection.CUBE_SCHEMA, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class CUBE_SCHEMA
    {
        public dynamic ptyValue { get; set; }
    }
}
