// Stand-in for FPMXLClient.Common.ZipFileManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ZipFileManager
    {
        public static void UnzipToSubFolder(System.IO.FileInfo info, string name, string arg2, bool arg3, bool arg4, bool arg5) { }
        public static void ZipDirectory(string sRecordingPackageZip, string sRecordingPackagePath) { }
    }
}
