// Stand-in for FPMXLClient.OlapUtilities.CustomMember, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class CustomMember : Member
    {
        public CustomMember(object name, object caption, object expression) { Name = name; Caption = caption as string; Expression = expression as string; }
        public string Expression { get; set; }
        public bool IsEnabled { get; set; }
        public dynamic Name { get; set; }
        public dynamic Order { get; set; }
    }
}
