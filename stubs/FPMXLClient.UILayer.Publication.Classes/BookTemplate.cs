// Stand-in for FPMXLClient.UILayer.Publication.Classes.BookTemplate, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Publication.Classes
{
    public partial class BookTemplate
    {
    }
}
