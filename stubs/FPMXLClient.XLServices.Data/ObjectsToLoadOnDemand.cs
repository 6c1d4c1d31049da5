// Stand-in for FPMXLClient.XLServices.Data.ObjectsToLoadOnDemand, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.XLServices.Data
{
    public partial class ObjectsToLoadOnDemand
    {
        public ObjectsToLoadOnDemand() {  }
        public bool LoadDimensionInformation { get; set; }
        public bool LoadHierarchyInformation { get; set; }
    }
}
