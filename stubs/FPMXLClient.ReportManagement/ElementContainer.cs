// Stand-in for FPMXLClient.ReportManagement.ElementContainer, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them. Hierarchies, dimensions and members keep their caption, id and
// parent here, so that src reads them through an ElementContainer too.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class ElementContainer
    {
        public dynamic Caption { get; set; }
        public dynamic ID { get; set; }
        public dynamic Parent { get; set; }
    }
}
