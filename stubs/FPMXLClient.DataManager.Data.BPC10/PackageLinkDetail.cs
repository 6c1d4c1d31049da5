// Stand-in for FPMXLClient.DataManager.Data.BPC10.PackageLinkDetail, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.Data.BPC10
{
    public partial class PackageLinkDetail
    {
        public dynamic PackageConfiguration { get; set; }
        public dynamic PackageLink { get; set; }
    }
}
