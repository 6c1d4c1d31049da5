// Stand-in for FPMXLClient.Office.FilesManagementHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class FilesManagementHelper
    {
        public static string GetLocalAppInfoRootPath(global::FPMXLClient.Connection.IConnection currConnection, global::FPMXLClient.OlapUtilities.OlapApplication olapApplication) => default;
        public static dynamic GetPathName(object subModule, object arg1) => default;
        public static string LocalAppInfoRootPath { get; set; }
        public static dynamic LocalRootPath { get; set; }
        public static string LocalTempRootPath { get; set; }
    }
}
