// Stand-in for the package link of the Data Manager, part of a library of the product that the repository does not hold:
// src/ names it PackageLink from namespace FPMXLClient (EPMAddInDMAutomation) and as FPMXLClient.DataManager.Data.BPC10.PackageLink.
using System;

namespace FPMXLClient
{
    public partial class PackageLink
    {
        public PackageLink() {  }
        public string Description { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
