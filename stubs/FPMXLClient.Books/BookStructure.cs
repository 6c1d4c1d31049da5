// Stand-in for FPMXLClient.Books.BookStructure, part of a library of the product that the repository does not hold:
// the structure of a book or distribution list, its name and its template.
namespace FPMXLClient.Books
{
    public partial class BookStructure
    {
        public string Name { get; set; }
        public global::FPMXLClient.UILayer.Publication.Classes.BookTemplate Template { get; set; }
    }
}
