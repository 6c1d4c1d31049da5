// Stand-in for FPMXLClient.Common.ZipFileManager, part of a library of the product that the repository does not hold.
// Zips a folder into a file, and unzips a file into a folder of that name beside it (System.IO.Compression).
using System.IO;
using System.IO.Compression;

namespace FPMXLClient.Common
{
    public partial class ZipFileManager
    {
        /// <summary>Unzips the file into the sub-folder <paramref name="name"/> of its folder; files there are replaced.</summary>
        public static void UnzipToSubFolder(FileInfo info, string name, string arg2, bool arg3, bool arg4, bool arg5)
        {
            string folder = Path.Combine(info.DirectoryName, name);
            using (ZipArchive zip = ZipFile.OpenRead(info.FullName))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string target = Path.Combine(folder, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    if (entry.Name.Length > 0)
                        entry.ExtractToFile(target, true);
                }
            }
        }

        public static void ZipDirectory(string sRecordingPackageZip, string sRecordingPackagePath) =>
            ZipFile.CreateFromDirectory(sRecordingPackagePath, sRecordingPackageZip);
    }
}
