// Stand-in for FPMXLClient.Office.Children, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class Children
    {
        public static void Add(object containerViewModel) { }
        public static dynamic Where(System.Action<dynamic> arg0) => default;
    }
}
