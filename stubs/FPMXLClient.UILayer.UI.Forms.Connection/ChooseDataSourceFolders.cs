// Stand-in for FPMXLClient.UILayer.UI.Forms.Connection.ChooseDataSourceFolders, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI.Forms.Connection
{
    public partial class ChooseDataSourceFolders : System.Windows.Forms.Form
    {
        public ChooseDataSourceFolders() {  }
    }
}
