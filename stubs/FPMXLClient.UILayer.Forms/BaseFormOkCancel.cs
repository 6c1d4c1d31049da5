// Stand-in for FPMXLClient.UILayer.Forms.BaseFormOkCancel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses. The dialogs' designer code adds its controls to panelMain and lays out panelButton:
// both are real WinForms panels made here, with the OK / Cancel / action buttons laid out plainly at the bottom.
using System;
using System.Windows.Forms;

namespace FPMXLClient.UILayer.Forms
{
    public partial class BaseFormOkCancel : System.Windows.Forms.Form
    {
        protected Panel panelMain;
        protected Panel panelButton;
        protected FlowLayoutPanel flowLayoutPanelButtons;
        protected Button buttonOk;
        protected Button buttonCancel;
        protected Button buttonAction;

        public BaseFormOkCancel()
        {
            this.panelMain = new Panel();
            this.panelButton = new Panel();
            this.flowLayoutPanelButtons = new FlowLayoutPanel();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.buttonAction = new Button();
            this.panelButton.SuspendLayout();
            this.SuspendLayout();

            this.panelMain.Name = "panelMain";
            this.panelMain.Dock = DockStyle.Fill;

            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += (sender, e) => ButtonOk_Click(sender, e);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += (sender, e) => ButtonCancel_Click(sender, e);
            this.buttonAction.Name = "buttonAction";
            this.buttonAction.Visible = false;

            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            this.flowLayoutPanelButtons.Dock = DockStyle.Fill;
            this.flowLayoutPanelButtons.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanelButtons.Controls.Add(this.buttonCancel);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonOk);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonAction);

            this.panelButton.Name = "panelButton";
            this.panelButton.Dock = DockStyle.Bottom;
            this.panelButton.Height = 36;
            this.panelButton.Controls.Add(this.flowLayoutPanelButtons);

            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelButton);
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.panelButton.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected virtual void ButtonOk_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        protected virtual void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        public bool ButtonOkVisible
        {
            get { return this.buttonOk.Visible; }
            set { this.buttonOk.Visible = value; }
        }

        public bool ButtonCancelVisible
        {
            get { return this.buttonCancel.Visible; }
            set { this.buttonCancel.Visible = value; }
        }
    }
}
