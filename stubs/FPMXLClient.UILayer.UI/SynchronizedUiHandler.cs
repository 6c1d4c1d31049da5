// Stand-in for FPMXLClient.UILayer.UI.SynchronizedUiHandler, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI
{
    public partial class SynchronizedUiHandler
    {
        public SynchronizedUiHandler(object arg0, object connectionManager_ActiveConnectionChanged) {  }
        public System.EventHandler Handler { get; set; }
    }
}
