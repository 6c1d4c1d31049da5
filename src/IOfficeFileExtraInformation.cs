/*
 * Internal contract that returns an extra-information string for a given IOfficeFile.
 */
namespace FPMXLClient
{
    using FPMXLClient.Office;

    internal interface IOfficeFileExtraInformation
    {
        string GetOfficeFileExtraInformation(IOfficeFile officeFile);
    }
}
