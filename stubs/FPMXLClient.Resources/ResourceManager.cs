// Stand-in for FPMXLClient.Resources.ResourceManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Resources
{
    public partial class ResourceManager
    {
        public static string GetString(string authenticationMethod) => default;
    }
}
