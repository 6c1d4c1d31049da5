// Stand-in for the file side of PowerPoint (Microsoft.Office.Interop.PowerPoint): writes the in-memory presentation
// into its file as plain lines and reads it back: "tag<TAB>name<TAB>value" for each of the presentation's tags,
// "slide<TAB>id<TAB>layout" for each slide, then "shape<TAB>name<TAB>text" for each text box of that slide (a token's
// code and text), the fields escaped.
using System;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class PptxFile
    {
        public static void Save(_Presentation presentation, string file)
        {
            var lines = Enumerable.Range(1, presentation.Tags.Count).Select(i => Line("tag", presentation.Tags.Name(i), presentation.Tags.Value(i)))
                .Concat(presentation.Slides.Cast<Slide>().SelectMany(slide => new[] { Line("slide", slide.SlideID, slide.Layout) }
                    .Concat(slide.Shapes.Cast<Shape>().Select(shape => Line("shape", shape.Name, shape.TextFrame.TextRange.Text)))));
            System.IO.File.WriteAllLines(file, lines);
        }

        public static void Load(_Presentation presentation, string file)
        {
            Slide slide = null;
            foreach (var f in System.IO.File.ReadAllLines(file).Select(l => l.Split('\t').Select(Uri.UnescapeDataString).ToArray()).Where(f => f.Length == 3))
            {
                if (f[0] == "tag")
                    presentation.Tags.Add(f[1], f[2]);
                else if (f[0] == "slide")
                {
                    slide = presentation.Slides.Add(presentation.Slides.Count + 1, (PpSlideLayout)Enum.Parse(typeof(PpSlideLayout), f[2]));
                    slide.SlideID = int.Parse(f[1], System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (f[0] == "shape" && slide != null)
                {
                    var shape = slide.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 20);
                    shape.Name = f[1];
                    shape.TextFrame.TextRange.Text = f[2];
                }
            }
        }

        static string Line(string kind, object name, object value) =>
            kind + "\t" + Uri.EscapeDataString(Convert.ToString(name, System.Globalization.CultureInfo.InvariantCulture)) + "\t" + Uri.EscapeDataString(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
    }
}
