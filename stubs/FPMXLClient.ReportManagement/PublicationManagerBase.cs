// Stand-in for FPMXLClient.ReportManagement.PublicationManagerBase, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class PublicationManagerBase
    {
        public static dynamic Manager { get; set; }
    }
}
