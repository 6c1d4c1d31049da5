// Stand-in for FPMXLClient.UILayer.UI.PropertyChangedSynchronizedUiHandler, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI
{
    public partial class PropertyChangedSynchronizedUiHandler
    {
        public PropertyChangedSynchronizedUiHandler(object arg0, object arg1) {  }
        public System.ComponentModel.PropertyChangedEventHandler Handler { get; set; }
    }
}
