// Stand-in for FPMXLClient.UILayer.Collaboration.Publication.Forms.BooksAutomationFakeProvider, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Collaboration.Publication.Forms
{
    public partial class BooksAutomationFakeProvider
    {
        public static string BookFileName { get; set; }
        public static string TeamId { get; set; }
    }
}
