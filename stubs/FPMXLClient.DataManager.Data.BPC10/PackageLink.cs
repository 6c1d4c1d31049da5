// Stand-in for FPMXLClient.DataManager.Data.BPC10.PackageLink, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.Data.BPC10
{
    public partial class PackageLink
    {
        public PackageLink() {  }
        public string Description { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
