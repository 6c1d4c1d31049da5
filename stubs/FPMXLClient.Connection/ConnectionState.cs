// Stand-in for FPMXLClient.Connection.ConnectionState, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ConnectionState
    {
        public static dynamic Activated { get; set; }
        public static dynamic Active { get; set; }
        public static dynamic ACTIVE { get; set; }
        public static dynamic Embedded { get; set; }
        public static dynamic EMBEDDED { get; set; }
        public static dynamic MetaDataExtraction { get; set; }
    }
}
