// Stand-in for FPMXLClient.ReportManagement.Menu.GetPasswordUI, part of a library of the product that the repository does not hold.
// A plain OK/Cancel dialog: it shows the message it is given and hands back the password typed in.
using System;
using System.Windows.Forms;

namespace FPMXLClient.ReportManagement.Menu
{
    public partial class GetPasswordUI
    {
        private readonly TextBox _password = new TextBox { Name = "password", UseSystemPasswordChar = true, Dock = DockStyle.Top };

        public GetPasswordUI(string message)
        {
            Text = "Password";
            panelMain.Controls.Add(_password);
            panelMain.Controls.Add(new Label { Text = "Password", Dock = DockStyle.Top });
            panelMain.Controls.Add(new Label { Text = message, Dock = DockStyle.Top, AutoSize = true });
        }

        public string Password { get => _password.Text; set => _password.Text = value; }
    }
}
