// Stand-in for FPMXLClient.UILayer.Forms.BaseFormWizard, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses. A plain wizard: a picture on the left, the current step in panelMain, and
// Previous / Next (Finish on the last step) / Cancel buttons in panelButton, all real WinForms controls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.UILayer.UI.Controls;

namespace FPMXLClient.UILayer.Forms
{
    public partial class BaseFormWizard : System.Windows.Forms.Form
    {
        protected PictureBox pictureBoxWizard;
        protected Panel panelMain;
        protected Panel panelButton;
        protected Button buttonPrevious;
        protected Button buttonNext;
        protected Button buttonCancel;
        protected List<BaseWizardStepControl> _controlList = new List<BaseWizardStepControl>();
        protected int _currentControlIndex;

        public BaseFormWizard()
        {
            this.pictureBoxWizard = new PictureBox();
            this.panelMain = new Panel();
            this.panelButton = new Panel();
            this.buttonPrevious = new Button();
            this.buttonNext = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();

            this.pictureBoxWizard.Name = "pictureBoxWizard";
            this.pictureBoxWizard.Dock = DockStyle.Left;
            this.pictureBoxWizard.Width = 64;
            this.pictureBoxWizard.SizeMode = PictureBoxSizeMode.CenterImage;

            this.panelMain.Name = "panelMain";
            this.panelMain.Dock = DockStyle.Fill;

            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.Text = "< Previous";
            this.buttonPrevious.Click += (sender, e) => ShowControl(_currentControlIndex - 1);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Text = "Next >";
            this.buttonNext.Click += ButtonNext_Click;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += (sender, e) => this.DialogResult = DialogResult.Cancel;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(this.buttonCancel);
            buttons.Controls.Add(this.buttonNext);
            buttons.Controls.Add(this.buttonPrevious);
            this.panelButton.Name = "panelButton";
            this.panelButton.Dock = DockStyle.Bottom;
            this.panelButton.Height = 36;
            this.panelButton.Controls.Add(buttons);

            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.pictureBoxWizard);
            this.Controls.Add(this.panelButton);
            this.CancelButton = this.buttonCancel;
            this.ResumeLayout(false);
        }

        protected virtual void BeforeSelectNextControl() { }
        protected virtual void DoProcess() { }

        public void Initialize(List<BaseWizardStepControl> controlList)
        {
            _controlList = controlList ?? new List<BaseWizardStepControl>();
            foreach (var control in _controlList)
            {
                control.Dock = DockStyle.Fill;
                control.Visible = false;
                control.WizardStepStateChanged += (sender, e) => UpdateButtons();
                control.Initialize();
                this.panelMain.Controls.Add(control);
            }
            ShowControl(0);
        }

        private void ButtonNext_Click(object sender, EventArgs e)
        {
            if (_controlList.Count == 0) return;
            if (_currentControlIndex >= _controlList.Count - 1)
            {
                DoProcess();
                this.DialogResult = DialogResult.OK;
                return;
            }
            BeforeSelectNextControl();
            ShowControl(_currentControlIndex + 1);
        }

        private void ShowControl(int index)
        {
            if (index < 0 || index >= _controlList.Count) return;
            for (int i = 0; i < _controlList.Count; i++)
                _controlList[i].Visible = i == index;
            _currentControlIndex = index;
            _controlList[index].LoadControl();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            bool last = _currentControlIndex >= _controlList.Count - 1;
            this.buttonPrevious.Enabled = _currentControlIndex > 0;
            this.buttonNext.Text = last ? "Finish" : "Next >";
            this.buttonNext.Enabled = _controlList.Count > 0 && _controlList[_currentControlIndex].StepCompleted;
        }
    }
}
