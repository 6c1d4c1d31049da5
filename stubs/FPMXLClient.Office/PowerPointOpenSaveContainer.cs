// Stand-in for the PowerPoint container of FPMXLClient.Office.EPMOpenSaveOfficeContainerProvider, part of a library of the product
// that the repository does not hold: in PowerPoint a presentation is opened in PowerPoint, and the server's root keeps presentations
// in its Presentation library.
using FPMXLClient.Common;

namespace FPMXLClient.Office
{
    public partial class EPMOpenSaveOfficeContainerProvider
    {
        public class PowerPointOpenSaveContainer : OfficeOpenSaveContainer
        {
            public PowerPointOpenSaveContainer() : base(BPC10SubModule.Presentation, ".pptx") { }

            protected override IOfficeFile Open(string path) => new PowerPointOfficeFile(OfficeApplicationManager.GetPowerPointApplication().Presentations.Open(path));
        }
    }
}
