// Stand-in for WPFUILayer.View.MemberRecognition.DimensionPickerResult, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.MemberRecognition
{
    public partial class DimensionPickerResult
    {
        public global::FPMXLClient.OlapUtilities.Element Element { get; set; }
    }
}
