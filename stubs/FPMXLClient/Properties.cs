// Stand-in for FPMXLClient.Properties, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient
{
    public partial class Properties
    {
        public enum Resources { Culture }
    }
}
