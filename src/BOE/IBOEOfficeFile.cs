/*
 * Declares how a file opens itself as a document in a given Office application.
 */
using FPMXLClient.Office;

namespace FPMXLClient.BOE {
    public interface IBOEOfficeFile {
        void OpenOfficeDocument(IOfficeApplication officeApplication);
    }
}
