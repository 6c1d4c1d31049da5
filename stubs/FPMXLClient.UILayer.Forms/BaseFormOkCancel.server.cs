// Stand-in for FPMXLClient.UILayer.Forms.BaseFormOkCancel, part of a library of the product that the repository does not hold.
// This part lets a disabled dialog be closed as Windows does: Mono's WinForms drops a close request (WM_CLOSE) to a
// disabled form, so the form is enabled for the request (the credentials dialog disables itself while it logs on).
namespace FPMXLClient.UILayer.Forms
{
    public partial class BaseFormOkCancel
    {
        private const int WM_CLOSE = 0x0010;

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_CLOSE && !Enabled)
            {
                Enabled = true;
            }

            base.WndProc(ref m);
        }
    }
}
