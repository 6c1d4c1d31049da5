// Stand-in for FPMXLClient.UILayer.Forms.BaseFormOkCancel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Forms
{
    public partial class BaseFormOkCancel
    {
        public void AlignLeft() { }
        public bool ButtonActionVisible { get; set; }
        public bool ButtonOkEnabled { get; set; }
        public string ButtonOkText { get; set; }
    }
}
