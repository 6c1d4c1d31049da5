// Stand-in for FPMXLClient.Common.CredentialsDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class CredentialsDialog : System.Windows.Forms.Form
    {
        public CredentialsDialog(object arg0, bool useExtendedProperties, string title) {  }
        public string LanguageCode { get; set; }
        public string Password { get; set; }
        public string User { get; set; }
    }
}
