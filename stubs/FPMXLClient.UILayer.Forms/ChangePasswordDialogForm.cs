// Stand-in for FPMXLClient.UILayer.Forms.ChangePasswordDialogForm, part of a library of the product that the repository does not hold.
// A plain OK/Cancel dialog: it shows the user whose password is to change and hands back the old and the new password typed in.
using System;
using System.Windows.Forms;

namespace FPMXLClient.UILayer.Forms
{
    public partial class ChangePasswordDialogForm : BaseFormOkCancel
    {
        private readonly TextBox _oldPassword = new TextBox { Name = "oldPassword", UseSystemPasswordChar = true, Dock = DockStyle.Top };
        private readonly TextBox _newPassword = new TextBox { Name = "newPassword", UseSystemPasswordChar = true, Dock = DockStyle.Top };

        public ChangePasswordDialogForm(object user)
        {
            Text = "Change password";
            panelMain.Controls.Add(_newPassword);
            panelMain.Controls.Add(new Label { Text = "New password", Dock = DockStyle.Top });
            panelMain.Controls.Add(_oldPassword);
            panelMain.Controls.Add(new Label { Text = "Old password", Dock = DockStyle.Top });
            panelMain.Controls.Add(new Label { Text = "The password of " + user + " has expired.", Dock = DockStyle.Top, AutoSize = true });
        }

        public string NewPassword { get => _newPassword.Text; set => _newPassword.Text = value; }
        public string OldPassword { get => _oldPassword.Text; set => _oldPassword.Text = value; }
    }
}
