// Stand-in for FPMXLClient.Views.QuerySelector.TxtSelectedQuery, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Views.QuerySelector
{
    public partial class TxtSelectedQuery
    {
        public static string Text { get; set; }
    }
}
