// Stand-in for FPMXLClient.ReportManagement.BookTemplateManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class BookTemplateManager
    {
        public static global::FPMXLClient.UILayer.Publication.Classes.BookTemplate GetBookTemplate(global::FPMXLClient.Books.BookStructure bookStructure, bool arg1) => default;
    }
}
