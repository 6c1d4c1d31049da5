// Stand-in for FPMXLClient.Common.AboutBox, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class AboutBox
    {
        public AboutBox() {  }
        public System.Drawing.Image CompanyLogo { get; set; }
        public static void LogProductInformation() { }
        public System.Drawing.Image ProductLogo { get; set; }
    }
}
