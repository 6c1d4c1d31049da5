// Stand-in for FPMXLClient.ReportManagement.BookManagerProvider, part of a library of the product that the repository does not hold:
// the manager that validates book templates and distribution lists, the publication manager (PublicationManagerBase).
namespace FPMXLClient.ReportManagement
{
    public partial class BookManagerProvider
    {
        public static dynamic Manager { get; set; } = PublicationManagerBase.Manager;
    }
}
