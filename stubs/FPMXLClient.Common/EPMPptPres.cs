// Stand-in for FPMXLClient.Common.EPMPptPres, part of a library of the product that the repository does not hold.
// The presentation's tokens are its shapes named after a token's code, whose text shows the token: a refresh computes
// each again, and the shape selected in the presentation's window answers what the user selected.
using System;
using System.Collections.Generic;
using System.Linq;
using PowerPoint = global::Microsoft.Office.Interop.PowerPoint;

namespace FPMXLClient.Common
{
    public partial class EPMPptPres
    {
        private readonly PowerPoint.Presentation _presentation;
        public EPMPptPres(PowerPoint.Presentation pptpres) { _presentation = pptpres; }
        public override object GetOfficeDocument() => _presentation;
        public override string GetName() => _presentation?.Name ?? string.Empty;
        public bool IsCommentShape(PowerPoint.Shape selectedShape) => IsCommentToken(selectedShape?.Name);
        public bool IsContextShape(PowerPoint.Shape selectedShape) => IsContextToken(selectedShape?.Name);
        public bool IsDataShape(PowerPoint.Shape selectedShape) => IsDataToken(selectedShape?.Name);

        // The shapes of the presentation's slides, in their order.
        internal static IEnumerable<PowerPoint.Shape> TokenShapes(PowerPoint._Presentation presentation) =>
            presentation?.Slides.Cast<PowerPoint.Slide>().SelectMany(s => s.Shapes.Cast<PowerPoint.Shape>()) ?? Enumerable.Empty<PowerPoint.Shape>();

        // Computes each shape's token again.
        public override void RefreshDocument(bool arg0, bool arg1)
        {
            foreach (var shape in TokenShapes(_presentation).ToList())
            {
                string code = shape.Name, text = RefreshToken(ref code);
                if (text == null)
                    continue;
                shape.Name = code;
                shape.TextFrame.TextRange.Text = text;
            }
        }

        protected override string SelectedCode => SelectedShape()?.Name;

        protected override void ReplaceSelected(string code, string text)
        {
            var shape = SelectedShape();
            shape.Name = code;
            shape.TextFrame.TextRange.Text = text;
        }

        public string[] SelectedContextForTextBox() => TokenContext(SelectedShape().Name);

        // The members of the selected data or comment shape; the favourite's name (none kept: the shape names its members).
        public List<global::FPMXLClient.OlapUtilities.Member> SelectedMembersForTextBox(out string selcetedDataFormula, out global::FPMXLClient.OlapUtilities.OlapApplication app)
        {
            selcetedDataFormula = null;
            return TokenMembers(SelectedShape().Name, out app);
        }

        // The first shape selected in the presentation's window.
        public PowerPoint.Shape SelectedShape() => _presentation?.Window.Selection.ShapeRange.Cast<PowerPoint.Shape>().FirstOrDefault();
    }
}
