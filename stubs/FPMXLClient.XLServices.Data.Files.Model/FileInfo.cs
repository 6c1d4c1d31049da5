// Stand-in for FPMXLClient.XLServices.Data.Files.Model.FileInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.XLServices.Data.Files.Model
{
    public partial class FileInfo
    {
        public dynamic Name { get; set; }
        public dynamic ResourceID { get; set; }
    }
}
