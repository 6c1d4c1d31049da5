// Stand-in for FPMXLClient.UILayer.UI.LoadBox, part of a library of the product that the repository does not hold.
// A plain wait box: Show opens (or updates) a small modeless form with the message and a running progress bar,
// Hide closes it. Shows nest: each Show(message) needs its Hide(); Show(message, true) only updates the text of a box
// already shown, and Hide(true) closes the box whatever the nesting. Where no form can be shown (no display, or the
// form cannot be created) the box keeps its state without a window, so IsActive still answers.
// The box does not block the host's screen updating, so UnblockScreenUpdate has nothing to release; it shows no cancel
// button (the cancel action type is taken and not used: CancelRequestManager offers no way to request a cancel).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FPMXLClient.UILayer.UI
{
    public partial class LoadBox
    {
        private static readonly object Sync = new object();
        private static int _depth;
        private static Label _label;

        /// <summary>The wait box's form while it is shown (an owner for dialogs opened meanwhile), otherwise null.</summary>
        public static Form LoadingForm { get; private set; }

        public static bool IsActive()
        {
            lock (Sync)
            {
                return _depth > 0;
            }
        }

        public static void Show(object message)
        {
            Show(message, false);
        }

        public static void Show(object message, bool updateOnly)
        {
            lock (Sync)
            {
                if (!updateOnly || _depth == 0)
                {
                    _depth++;
                }
            }

            Display(message as string ?? (message is EventArgs ? null : Convert.ToString(message)));
        }

        public static void Show(object message, object cancelActionType, bool updateOnly)
        {
            Show(message, updateOnly);
        }

        public static void Hide()
        {
            Hide(false);
        }

        public static void Hide(bool closeAll)
        {
            bool close;
            lock (Sync)
            {
                _depth = closeAll ? 0 : Math.Max(0, _depth - 1);
                close = _depth == 0;
            }

            if (close)
            {
                CloseForm();
            }
        }

        public static void UnblockScreenUpdate()
        {
        }

        private static void Display(string message)
        {
            string text = string.IsNullOrEmpty(message) ? "Please wait..." : message;
            try
            {
                Form form = LoadingForm;
                if (form == null || form.IsDisposed)
                {
                    if (!CanShowForms())
                    {
                        return;
                    }

                    form = CreateForm();
                    LoadingForm = form;
                    _label.Text = text;
                    form.Show();
                }
                else
                {
                    _label.Text = text;
                }

                form.Refresh();
            }
            catch (Exception exception) when (exception is InvalidOperationException || exception is System.ComponentModel.Win32Exception || exception is TypeInitializationException || exception is ArgumentException)
            {
                // No window can be shown here: the box keeps its state only.
                CloseForm();
            }
        }

        private static void CloseForm()
        {
            Form form = LoadingForm;
            LoadingForm = null;
            _label = null;
            if (form != null && !form.IsDisposed)
            {
                if (form.InvokeRequired)
                {
                    form.BeginInvoke(new Action(form.Dispose));
                }
                else
                {
                    form.Dispose();
                }
            }
        }

        private static bool CanShowForms()
        {
            if (!Environment.UserInteractive)
            {
                return false;
            }

            // Off Windows, WinForms needs an X display.
            bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;
            return windows || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"));
        }

        private static Form CreateForm()
        {
            var form = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedDialog,
                ControlBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                TopMost = true,
                ClientSize = new Size(360, 80),
                Text = string.Empty,
            };
            _label = new Label { AutoSize = false, Location = new Point(12, 12), Size = new Size(336, 30), TextAlign = ContentAlignment.MiddleLeft };
            var progress = new ProgressBar { Location = new Point(12, 48), Size = new Size(336, 18), Style = ProgressBarStyle.Marquee };
            form.Controls.Add(_label);
            form.Controls.Add(progress);
            return form;
        }
    }
}
