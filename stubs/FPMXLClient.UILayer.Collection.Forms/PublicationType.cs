// Stand-in for FPMXLClient.UILayer.Collection.Forms.PublicationType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Collection.Forms
{
    public enum PublicationType
    {
        Book,
        DistributionList,
    }
}
