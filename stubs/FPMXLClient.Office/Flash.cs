// Stand-in for FPMXLClient.Office.Flash, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; no flash movie is ever opened here, so a closed book has none to release.
namespace FPMXLClient.Office.Flash
{
    public static class FlashMovieManagerFactory
    {
        public static void CloseBook(object workbook)
        {
        }
    }
}
