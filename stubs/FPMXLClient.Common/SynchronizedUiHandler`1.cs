// Stand-in for FPMXLClient.Common.SynchronizedUiHandler, part of a library of the product that the repository does not hold.
// Handler calls the wrapped event handler on the thread of the control (arg0) that owns it: through Control.Invoke when
// raised from another thread, directly otherwise (or when the control has no window handle yet, or is gone).

namespace FPMXLClient.Common
{
    public partial class SynchronizedUiHandler<T>
    {
        public SynchronizedUiHandler(object arg0, System.Delegate currentViewManager_CurrentViewMemberInfoChanged)
        {
            var control = arg0 as System.Windows.Forms.Control;
            var handler = currentViewManager_CurrentViewMemberInfoChanged;
            Handler = new System.EventHandler<T>((sender, e) =>
            {
                if (handler == null)
                    return;
                if (control != null && control.IsHandleCreated && !control.IsDisposed && control.InvokeRequired)
                    control.Invoke(handler, sender, e);
                else
                    handler.DynamicInvoke(sender, e);
            });
        }
        public dynamic Handler { get; set; }
    }
}
