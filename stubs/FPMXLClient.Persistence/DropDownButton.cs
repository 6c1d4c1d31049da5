// Stand-in for FPMXLClient.Persistence.DropDownButton, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence
{
    public partial class DropDownButton
    {
        public dynamic SelectedItem { get; set; }
    }
}
