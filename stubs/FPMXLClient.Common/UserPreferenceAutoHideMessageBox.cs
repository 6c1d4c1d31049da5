// Stand-in for FPMXLClient.Common.UserPreferenceAutoHideMessageBox, part of a library of the product that the repository does not hold.
// A message with OK (and Cancel when CancelVisible) and a "Do not show again" box; closing it with OK and the box checked
// hands true to the preference setter it was given.
using System;
using System.Windows.Forms;

namespace FPMXLClient.Common
{
    public partial class UserPreferenceAutoHideMessageBox
    {
        private readonly Button _ok = new Button { Name = "OK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
        private readonly Button _cancel = new Button { Name = "Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom, Visible = false };
        private readonly CheckBox _dontShowAgain = new CheckBox { Name = "DontShowAgain", Text = "Do not show again", Dock = DockStyle.Bottom };

        public UserPreferenceAutoHideMessageBox(object disaggregationWarningMessage, object disaggregationWindowTitle, object arg2, object setHideDisaggregationWarning)
        {
            Text = Convert.ToString(disaggregationWindowTitle);
            _dontShowAgain.Checked = Convert.ToBoolean(arg2);
            Controls.AddRange(new Control[] { new Label { Name = "Message", Text = Convert.ToString(disaggregationWarningMessage), Dock = DockStyle.Fill }, _dontShowAgain, _ok, _cancel });
            AcceptButton = _ok;
            CancelButton = _cancel;
            FormClosed += (s, e) =>
            {
                if (DialogResult == DialogResult.OK && _dontShowAgain.Checked)
                    (setHideDisaggregationWarning as Action<bool>)?.Invoke(true);
            };
        }

        public dynamic ButtonCancelText { get => _cancel.Text; set => _cancel.Text = Convert.ToString(value); }
        public dynamic ButtonOkText { get => _ok.Text; set => _ok.Text = Convert.ToString(value); }
        public bool CancelVisible { get => _cancel.Visible; set => _cancel.Visible = value; }
        public dynamic DontShowAgain { get => _dontShowAgain.Checked; set => _dontShowAgain.Checked = Convert.ToBoolean(value); }
    }
}
