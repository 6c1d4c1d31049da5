// Stand-in for FPMXLClient.Commun.Classes.Excel.FileBrowserManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Commun.Classes.Excel
{
    public partial class FileBrowserManager
    {
        public static bool AssertElementLocation(object lOCAL, object fILE, object subFolder, object fileName) => default;
        public static dynamic FileBrowserCategory { get; set; }
    }
}
