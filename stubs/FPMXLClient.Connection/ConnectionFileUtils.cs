// Stand-in for FPMXLClient.Connection.ConnectionFileUtils, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ConnectionFileUtils
    {
        public static dynamic GetConnectionCubeInfoFromFileName(string connectionString) => default;
        public static System.Collections.Generic.List<string> GetConnectionFiles(object sMARTVIEW) => default;
        public static System.Collections.Generic.List<string> ListOfOlapDSDirectories() => default;
    }
}
