// Stand-in for FPMXLClient.Common.FILE_BROWSER_DIALOG_TYPE, part of a library of the product that the repository does not hold:
// what the server file browser is opened for (src/ spells open and save both ways).
namespace FPMXLClient.Common
{
    public enum FILE_BROWSER_DIALOG_TYPE
    {
        Open,
        OPEN,
        OPENSAVEFILE,
        PREVIEW_ONLY,
        Save,
        SAVE,
    }
}
