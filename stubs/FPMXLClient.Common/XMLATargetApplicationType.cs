// Stand-in for FPMXLClient.Common.XMLATargetApplicationType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class XMLATargetApplicationType
    {
        public static XMLATargetApplicationType BPC_MICROSOFT { get; set; }
        public static XMLATargetApplicationType BPC_NETWEAVER { get; set; }
        public static XMLATargetApplicationType BW { get; set; }
        public static XMLATargetApplicationType Default { get; set; }
        public static XMLATargetApplicationType FC_2012 { get; set; }
        public static dynamic NONE { get; set; }
        public static XMLATargetApplicationType PCM { get; set; }
        public dynamic ToString() => default;
    }
}
