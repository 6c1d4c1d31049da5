// Stand-in for WPFUILayer.ViewModel.Logon.SamlLogonViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.Logon
{
    public partial class SamlLogonViewModel
    {
        public SamlLogonViewModel(global::FPMXLClient.Connection.BPC10UserConnection userConnection) {  }
        public void Cleanup() { }
        public dynamic SamlInformation { get; set; }
    }
}
