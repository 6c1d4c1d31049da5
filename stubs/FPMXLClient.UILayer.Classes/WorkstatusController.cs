// Stand-in for FPMXLClient.UILayer.Classes.WorkstatusController, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Classes
{
    public partial class WorkstatusController
    {
        public WorkstatusController() {  }
        public bool HasWorkstatus { get; set; }
        public void SetWorkstatus() { }
    }
}
