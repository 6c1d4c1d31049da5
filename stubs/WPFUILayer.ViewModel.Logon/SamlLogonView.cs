// Stand-in for WPFUILayer.ViewModel.Logon.SamlLogonView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.Logon
{
    public partial class SamlLogonView
    {
        public SamlLogonView(SamlLogonViewModel viewModel) {  }
        public System.Windows.Forms.DialogResult ShowDialog(bool arg0) => default;
    }
}
