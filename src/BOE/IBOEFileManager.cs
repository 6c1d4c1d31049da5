/*
 * Declares a single operation that downloads a file and returns a string.
 */
namespace FPMXLClient.BOE {
    public interface IBOEFileManager {
        string DownloadFile();
    }
}
