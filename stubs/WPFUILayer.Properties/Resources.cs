// Stand-in for WPFUILayer.Properties.Resources, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.Properties
{
    public partial class Resources
    {
    }
}
