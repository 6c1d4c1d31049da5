// Stand-in for FPMXLClient.Common.EPMPptPres, part of a library of the product that the repository does not hold.
// This part puts a token into the presentation as a shape of its last slide, named after the token (the in-memory
// PowerPoint keeps no text).
namespace FPMXLClient.Common
{
    public partial class EPMPptPres
    {
        protected override void PutToken(string code, string text)
        {
            var slides = _presentation?.Slides;
            if (slides == null || slides.Count == 0)
                return;
            slides[slides.Count].Shapes.Items.Add(new global::Microsoft.Office.Interop.PowerPoint.Shape { Name = code });
        }
    }
}
