// Stand-in for WPFUILayer.View.Base.IView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.Base
{
    public partial interface IView
    {
        System.Windows.Forms.DialogResult ShowDialog(bool arg0);
    }
}
