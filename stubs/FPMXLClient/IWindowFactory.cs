// Stand-in for FPMXLClient.IWindowFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient
{
    public partial interface IWindowFactory
    {
        global::WPFUILayer.View.Base.IView CreateView(WindowType type, params object[] param);
    }
}
