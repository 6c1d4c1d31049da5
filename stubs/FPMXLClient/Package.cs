// Stand-in for FPMXLClient.Package, a Data Manager package, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient
{
    public partial class Package
    {
        public Package() {  }
        public string FileName { get; set; }
        public string GroupId { get; set; }
        public string PackageDesc { get; set; }
        public string PackageId { get; set; }
        public string PackageType { get; set; }
        public string TeamId { get; set; }
        public string UserGroup { get; set; }
    }
}
