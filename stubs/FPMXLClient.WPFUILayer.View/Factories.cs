// Stand-in for FPMXLClient.WPFUILayer.View.Factories, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer.View
{
    public partial class Factories
    {
        public static dynamic DimensionPickerFactory { get; set; }
        public static dynamic InsertDataSelectorFactory { get; set; }
        public static dynamic MemberSelectorFactory { get; set; }
    }
}
