// Stand-in for FPMXLClient.Connection.CurrentViewConteners, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class CurrentViewConteners
    {
        public static void Save(object file, object connectionName, object application, object file2) { }
        public static void Save(object arg0, object arg1, object application) { }
    }
}
