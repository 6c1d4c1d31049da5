// Stand-in for FPMXLClient.Common.EPMPptPres, part of a library of the product that the repository does not hold.
// This part puts a token into the presentation as a text box of its last slide, named after the token's code, its text
// the token's text.
namespace FPMXLClient.Common
{
    public partial class EPMPptPres
    {
        protected override void PutToken(string code, string text)
        {
            var slides = _presentation?.Slides;
            if (slides == null || slides.Count == 0)
                return;
            var shape = slides[slides.Count].Shapes.AddTextbox(global::Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 20);
            shape.Name = code;
            shape.TextFrame.TextRange.Text = text;
        }
    }
}
