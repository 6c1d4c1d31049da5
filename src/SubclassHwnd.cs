using FPMXLClient;
using System.Diagnostics;
using FPMXLClient.Office;
using System.Windows.Forms;

namespace FPMXLClient
{
    /// <summary>
    ///   Subclasses the Excel application window to capture Windows messages and do what the
    ///   add-in needs to in response to these messages.
    /// </summary>
    public class SubclassHwnd : NativeWindow
    {
        private bool _promptUser;

        public SubclassHwnd()
        {
            PromptUser = false;
        }

        public SubclassHwnd(bool promptUser)
        {
            PromptUser = promptUser;
        }

        public bool PromptUser
        {
            get { return _promptUser; }
            set { _promptUser = value; }
        }

        public Connect ConnectClass { get; set; }

        /// <summary>
        ///   Subclass Window Procedure
        /// </summary>
        /// <param name = "m">reference to Windows message</param>
        protected override void WndProc(ref Message m)
        {
            // Message handlers begin here.  id is the message identifier.
            switch (m.Msg)
            {
                // Shut Excel down
                case 0x10:
                    {
                        OfficeApplicationManager.OfficeApplication.CloseAllDocsBeforeCloseApp(_promptUser);
                        if (OfficeApplicationManager.OfficeApplication.TryGetActiveContainer() == null)
                        {
                            AddIn.CloseApplication();
                            Process proc = Process.GetCurrentProcess();
                            proc.Kill();
                        }
                        return;
                    }
            }

            // Send non-handled messages to original windows procedure
            base.WndProc(ref m);
        }
    }
}
