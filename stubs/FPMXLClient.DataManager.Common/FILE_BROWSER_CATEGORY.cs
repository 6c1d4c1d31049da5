// Stand-in for FPMXLClient.DataManager.Common.FILE_BROWSER_CATEGORY, part of a library of the product that the repository does not hold:
// where the element chosen in the file browser lies (the user's computer or the server).
namespace FPMXLClient.DataManager.Common
{
    public enum FILE_BROWSER_CATEGORY
    {
        SERVER,
        LOCAL,
    }
}
