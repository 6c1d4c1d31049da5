// Stand-in for FPMXLClient.UILayer.UI.SynchronizedUiHandler, part of a library of the product that the repository does not hold.
// Handler calls the wrapped event handler on the thread of the control (arg0) that owns it: through Control.Invoke when
// raised from another thread, directly otherwise (or when the control has no window handle yet, or is gone). The handler
// comes as an object: a method group given as object is an Action<object, EventArgs>, so any delegate of that shape is called.

namespace FPMXLClient.UILayer.UI
{
    public partial class SynchronizedUiHandler
    {
        public SynchronizedUiHandler(object arg0, object connectionManager_ActiveConnectionChanged)
        {
            var control = arg0 as System.Windows.Forms.Control;
            var handler = connectionManager_ActiveConnectionChanged as System.Delegate;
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
        public System.EventHandler Handler { get; set; }
    }
}
