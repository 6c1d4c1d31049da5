// Stand-in for FPMXLClient.WPFUILayer.ViewModel.MainViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer.ViewModel
{
    public partial class MainViewModel
    {
        public global::FPMXLClient.OlapUtilities.IOlapApplication Application { get; set; }
        public global::FPMXLClient.Connection.IConnection Connection { get; set; }
    }
}
