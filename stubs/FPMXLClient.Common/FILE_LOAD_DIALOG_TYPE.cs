// Stand-in for FPMXLClient.Common.FILE_LOAD_DIALOG_TYPE, part of a library of the product that the repository does not hold:
// whether the file load dialog uploads a local file to the server or downloads a server file.
namespace FPMXLClient.Common
{
    public enum FILE_LOAD_DIALOG_TYPE
    {
        FILE_LOAD,
        File_Download,
    }
}
