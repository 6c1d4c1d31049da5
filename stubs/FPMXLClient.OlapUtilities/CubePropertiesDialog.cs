// Stand-in for FPMXLClient.OlapUtilities.CubePropertiesDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class CubePropertiesDialog : System.Windows.Forms.Form
    {
        public CubePropertiesDialog(System.Collections.Generic.List<global::FPMXLClient.Connection.CUBE_SCHEMA> cubeInformation, object count, object arg2) {  }
    }
}
