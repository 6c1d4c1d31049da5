// Stand-in for FPMXLClient.UILayer.Collaboration.Publication.Forms.BookPublicationWizard, a dialog of a library of the
// product that the repository does not hold: the book publication wizard, an empty form here.
namespace FPMXLClient.UILayer.Collaboration.Publication.Forms
{
    public partial class BookPublicationWizard : System.Windows.Forms.Form
    {
        public BookPublicationWizard() { }
    }
}
