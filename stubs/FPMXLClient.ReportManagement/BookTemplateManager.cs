// Stand-in for FPMXLClient.ReportManagement.BookTemplateManager, part of a library of the product that the repository does not hold:
// the template of a publication's structure.
namespace FPMXLClient.ReportManagement
{
    public partial class BookTemplateManager
    {
        public static global::FPMXLClient.UILayer.Publication.Classes.BookTemplate GetBookTemplate(global::FPMXLClient.Books.BookStructure bookStructure, bool arg1) => bookStructure.Template;
    }
}
