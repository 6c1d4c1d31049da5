// Stand-in for FPMXLClient.ViewModel.Interface.TxtSearchTerm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ViewModel.Interface
{
    public partial class TxtSearchTerm
    {
        public static object Text { get; set; }
    }
}
