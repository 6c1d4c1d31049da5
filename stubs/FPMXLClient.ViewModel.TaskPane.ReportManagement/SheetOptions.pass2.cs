// Stand-in for FPMXLClient.ViewModel.TaskPane.ReportManagement.SheetOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ViewModel.TaskPane.ReportManagement
{
    public partial class SheetOptions
    {
        public bool IsNotAnEPMSheet { get; set; }
        public void Save() { }
    }
}
