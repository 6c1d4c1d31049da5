// Stand-in for FPMXLClient.ViewModel.Interface.BtnOk, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ViewModel.Interface
{
    public partial class BtnOk
    {
        public static void Focus() { }
    }
}
