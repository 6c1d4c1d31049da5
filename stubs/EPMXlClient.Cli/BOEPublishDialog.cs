// Stand-in for EPMXlClient.Cli.BOEPublishDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace EPMXlClient.Cli
{
    public partial class BOEPublishDialog : System.Windows.Forms.Form
    {
        public BOEPublishDialog() {  }
    }
}
