// Stand-in for FPMXLClient.UILayer.Forms.FlashMovieManagerDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Forms
{
    public partial class FlashMovieManagerDialog : System.Windows.Forms.Form
    {
        public FlashMovieManagerDialog(global::FPMXLClient.Office.IOfficeConnectionContainer itf_curContainer) {  }
    }
}
