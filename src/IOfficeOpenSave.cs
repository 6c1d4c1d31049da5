// ReSharper disable once CheckNamespace
namespace FPMXLClient
{
    /// <summary>
    /// This interface determine the behavior of how a document open/save process should done.
    /// </summary>
    public interface IOfficeOpenSave
    {
        /// <summary>
        /// Save an office document
        /// </summary>
        /// <param name="officeDocumentKind">Office document kind: Word or PowerPoint</param>
        /// <returns>True if document sent otherwise false.</returns>
        bool SaveOfficeDocument(FilesManagementMode officeDocumentKind);

        /// <summary>
        /// Get an office document.
        /// </summary>
        /// <param name="officeDocumentKind">Office document kind</param>
        /// <returns>a string array containing the file name of the office document retrieved (length 1 if there is one only, 0 if no document found).</returns>
        string[] GetOfficeDocument(FilesManagementMode officeDocumentKind);
    }
}
