// Stand-in for FPMXLClient.UILayer.Forms.BaseFormOkCancel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they act on the buttons made in BaseFormOkCancel.cs.
using System;
using System.Windows.Forms;

namespace FPMXLClient.UILayer.Forms
{
    public partial class BaseFormOkCancel
    {
        // The buttons line up from the left edge instead of the right one.
        public void AlignLeft() { this.flowLayoutPanelButtons.FlowDirection = FlowDirection.LeftToRight; }
        public bool ButtonActionVisible
        {
            get { return this.buttonAction.Visible; }
            set { this.buttonAction.Visible = value; }
        }
        public bool ButtonOkEnabled
        {
            get { return this.buttonOk.Enabled; }
            set { this.buttonOk.Enabled = value; }
        }
        public string ButtonOkText
        {
            get { return this.buttonOk.Text; }
            set { this.buttonOk.Text = value; }
        }
    }
}
