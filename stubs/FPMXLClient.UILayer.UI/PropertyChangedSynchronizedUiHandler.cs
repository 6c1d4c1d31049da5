// Stand-in for FPMXLClient.UILayer.UI.PropertyChangedSynchronizedUiHandler, part of a library of the product that the repository does not hold.
// Handler calls the wrapped PropertyChanged handler on the thread of the control (arg0) that owns it: through
// Control.Invoke when raised from another thread, directly otherwise (or when the control has no window handle yet, or is gone);
// a method group given as object is an Action<object, PropertyChangedEventArgs>, so any delegate of that shape is called.
using System;

namespace FPMXLClient.UILayer.UI
{
    public partial class PropertyChangedSynchronizedUiHandler
    {
        public PropertyChangedSynchronizedUiHandler(object arg0, object arg1)
        {
            var control = arg0 as System.Windows.Forms.Control;
            var handler = arg1 as Delegate;
            Handler = (sender, e) =>
            {
                if (handler == null)
                    return;
                if (control != null && control.IsHandleCreated && !control.IsDisposed && control.InvokeRequired)
                    control.Invoke(handler, sender, e);
                else
                    handler.DynamicInvoke(sender, e);
            };
        }
        public System.ComponentModel.PropertyChangedEventHandler Handler { get; set; }
    }
}
